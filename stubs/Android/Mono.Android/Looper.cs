// Stand-in for Android.OS.Looper and Handler of Mono.Android: the app's main (UI) thread, one per
// process, running the work posted to it in order, with a synchronization context so that awaits
// started on it resume on it. A handler posts work to it.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        private Looper()
        {
            Thread = new MainThread();
        }

        public static Looper MainLooper { get; } = new Looper();

        public bool IsCurrentThread => Thread.IsCurrent;

        internal MainThread Thread { get; }
    }

    public class Handler : Java.Lang.Object
    {
        private readonly Looper _looper;

        public Handler(Looper looper)
        {
            _looper = looper;
        }

        public bool Post(Action action)
        {
            _looper.Thread.Post(_ => action(), null);
            return true;
        }
    }

    internal sealed class MainThread : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue =
            new BlockingCollection<(SendOrPostCallback, object)>();
        private readonly Thread _thread;

        public MainThread()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, null);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        private void Run()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in _queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                }
                catch (Exception e)
                {
                    // A device would stop the app here; the stand-in reports it and goes on.
                    Console.Error.WriteLine($"[main thread] unhandled {e}");
                }
            }
        }
    }
}
