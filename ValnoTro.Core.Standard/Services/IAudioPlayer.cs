using System;

namespace ValnoTro.Core.Standard.Services
{
    /// <summary>The device's sound output, registered by the platform head.</summary>
    public interface IAudioPlayer
    {
        /// <summary>
        /// Starts loading the stream; prepared runs once it can play, completed when it has played to its
        /// end, failed when it can't be loaded or played.
        /// </summary>
        void Open(string url, Action prepared, Action completed, Action failed);
        void Start();
        void Pause();
        void SeekTo(int seconds);
        void Stop();
        int PositionSeconds { get; }
    }
}
