// Stand-in for Android.Media of Mono.Android: the media player, without sound. It opens the stream
// over HTTP and reads its length from the WAV header, then keeps the position by a clock. Its events
// come on the main looper (the only looper here), as on Android for a player made on the main thread;
// a reset drops any event still due.
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        private static readonly HttpClient Http = new HttpClient();

        private readonly Stopwatch _clock = new Stopwatch();
        private string _source;
        private int _from;
        private int _session;
        private Timer _end;

        public event EventHandler Prepared;
        public event EventHandler Completion;
        public event EventHandler<ErrorEventArgs> Error;

        /// <summary>The stream's length in milliseconds, once prepared.</summary>
        public int Duration { get; private set; }

        /// <summary>The position in milliseconds.</summary>
        public int CurrentPosition => (int)Math.Min(Duration, _from + _clock.ElapsedMilliseconds);

        public void SetDataSource(string path) => _source = path;

        public async void PrepareAsync()
        {
            var session = _session;
            try
            {
                using var response = await Http.GetAsync(_source, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
                using var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                var header = new byte[44];
                await stream.ReadExactlyAsync(header).ConfigureAwait(false);
                if (Encoding.ASCII.GetString(header, 0, 4) != "RIFF" || Encoding.ASCII.GetString(header, 8, 4) != "WAVE")
                {
                    throw new NotSupportedException("Not a WAV stream.");
                }

                var duration = (int)(BitConverter.ToUInt32(header, 40) * 1000L / BitConverter.ToUInt32(header, 28));
                Raise(session, () =>
                {
                    Duration = duration;
                    Prepared?.Invoke(this, EventArgs.Empty);
                });
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"[media player] {_source}: {e.Message}");
                Raise(session, () => Error?.Invoke(this, new ErrorEventArgs()));
            }
        }

        public void Start()
        {
            _clock.Start();
            _end?.Dispose();
            var session = _session;
            _end = new Timer(_ => Raise(session, Completed), null, Duration - CurrentPosition, Timeout.Infinite);
        }

        public void Pause()
        {
            _from = CurrentPosition;
            _clock.Reset();
            _end?.Dispose();
        }

        public void SeekTo(int msec)
        {
            var playing = _clock.IsRunning;
            Pause();
            _from = Math.Clamp(msec, 0, Duration);
            if (playing)
            {
                Start();
            }
        }

        /// <summary>Back to idle: no source, position 0, no event still due.</summary>
        public void Reset()
        {
            Pause();
            _session++;
            _from = 0;
            Duration = 0;
            _source = null;
        }

        /// <summary>The end, once the clock reaches it: a timer can fire a little early, and then waits out the rest.</summary>
        private void Completed()
        {
            if (_clock.IsRunning && CurrentPosition >= Duration)
            {
                Pause();
                Completion?.Invoke(this, EventArgs.Empty);
            }
            else if (_clock.IsRunning)
            {
                Start();
            }
        }

        private void Raise(int session, Action action)
        {
            void Run()
            {
                if (session == _session)
                {
                    action();
                }
            }

            Android.OS.Looper.MainLooper.Thread.Post(_ => Run(), null);
        }

        public class ErrorEventArgs : EventArgs
        {
        }
    }
}
