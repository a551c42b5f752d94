// Stand-in for MvvmCross (not served by any registry here): the static IoC entry point and a small
// container with singletons, registered types and constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Base;
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; internal set; }
    }
}

namespace MvvmCross.Base
{
    public interface IMvxIoCProvider
    {
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool CanResolve<T>() where T : class;
        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class;
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
        object IoCConstruct(Type type);
    }
}

namespace MvvmCross.IoC
{
    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();

        /// <summary>Makes a new, empty container the one <see cref="Mvx.IoCProvider"/> returns.</summary>
        public static IMvxIoCProvider Initialize() => Mvx.IoCProvider = new MvxIoCContainer();

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            Func<object> factory;
            lock (_lock)
            {
                if (!_factories.TryGetValue(type, out factory))
                {
                    // An unregistered type gives InvalidOperationException in this stub, where
                    // MvvmCross throws its own MvxIoCResolveException.
                    throw new InvalidOperationException($"Nothing is registered for {type.FullName}");
                }
            }

            return factory();
        }

        public bool CanResolve<T>() where T : class
        {
            lock (_lock)
            {
                return _factories.ContainsKey(typeof(T));
            }
        }

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
            => Register(typeof(TInterface), () => theObject);

        public void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class
        {
            var instance = new Lazy<TInterface>(theConstructor);
            Register(typeof(TInterface), () => instance.Value);
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterSingleton<TInterface>(() => (TType)IoCConstruct(typeof(TType)));

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
            => Register(typeof(TFrom), () => IoCConstruct(typeof(TTo)));

        /// <summary>Builds the type through its public constructor with the most parameters, resolving each one.</summary>
        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault() ?? throw new InvalidOperationException($"{type.FullName} has no public constructor");

            // Every parameter must resolve here, or the call throws; MvvmCross instead passes
            // Type.Missing for an optional parameter that cannot be resolved.
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();

            return constructor.Invoke(arguments);
        }

        private void Register(Type type, Func<object> factory)
        {
            lock (_lock)
            {
                _factories[type] = factory;
            }
        }
    }
}
