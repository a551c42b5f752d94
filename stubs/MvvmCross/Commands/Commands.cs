// Stand-in for MvvmCross (not served by any registry here): commands for bindings, plain and async.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    public abstract class MvxCommandBase : IMvxCommand
    {
        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class MvxCommand : MvxCommandBase
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object parameter) => _canExecute?.Invoke() ?? true;

        public override void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute();
            }
        }
    }

    public class MvxCommand<T> : MvxCommandBase
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object parameter) => _canExecute?.Invoke((T)parameter) ?? true;

        public override void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute((T)parameter);
            }
        }
    }

    /// <summary>Runs the task; <see cref="ICommand.Execute"/> starts it without waiting, <see cref="ExecuteAsync"/> hands it back.</summary>
    public class MvxAsyncCommand<T> : MvxCommandBase, IMvxAsyncCommand
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object parameter) => _canExecute?.Invoke((T)parameter) ?? true;

        /// <summary>
        /// Nothing here marks the command as running, so a second Execute while the first task is
        /// still running starts another task, and CanExecute stays true throughout. MvvmCross's
        /// MvxAsyncCommand, by default, refuses concurrent runs and reports CanExecute as false
        /// until its task ends.
        /// </summary>
        public override void Execute(object parameter) => _ = ExecuteAsync(parameter);

        public Task ExecuteAsync(object parameter = null)
            => CanExecute(parameter) ? _execute((T)parameter) : Task.CompletedTask;
    }

    public class MvxAsyncCommand : MvxAsyncCommand<object>
    {
        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
            : base(_ => execute(), canExecute == null ? (Func<object, bool>)null : _ => canExecute())
        {
        }
    }
}
