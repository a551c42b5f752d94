using System;
using Android.Media;
using ValnoTro.Core.Standard.Services;

namespace ValnoTro.Droid.Services
{
    /// <summary>The device's sound output: one Android media player, reset and set to each stream in turn.</summary>
    public class AndroidAudioPlayer : IAudioPlayer
    {
        private MediaPlayer _player;
        private Action _prepared;
        private Action _completed;
        private Action _failed;

        public int PositionSeconds => (_player?.CurrentPosition ?? 0) / 1000;

        public void Open(string url, Action prepared, Action completed, Action failed)
        {
            if (_player == null)
            {
                // Made on first use, so that its events come on the thread that plays (the main one).
                _player = new MediaPlayer();
                _player.Prepared += (sender, e) => _prepared?.Invoke();
                _player.Completion += (sender, e) => _completed?.Invoke();
                _player.Error += (sender, e) => _failed?.Invoke();
            }

            _player.Reset();
            _prepared = prepared;
            _completed = completed;
            _failed = failed;
            _player.SetDataSource(url);
            _player.PrepareAsync();
        }

        public void Start() => _player.Start();

        public void Pause() => _player.Pause();

        public void SeekTo(int seconds) => _player.SeekTo(seconds * 1000);

        public void Stop() => _player?.Reset();
    }
}
