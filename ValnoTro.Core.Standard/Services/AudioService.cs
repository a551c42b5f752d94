/*
 * Drives a single IAudioPlayer, resolved from the container on first use, and exposes State and
 * Track as bindable properties. Play(track) stops whatever was playing and opens the new stream.
 * The player reports back through Prepared, Completed and Failed, each tagged with the track it
 * was opened for. Play, Pause and SkipBy act only in the states where they apply and otherwise do
 * nothing.
 */
using MvvmCross;
using MvvmCross.ViewModels;
using ValnoTro.Core.Standard.Models;
using ZendaVia.Web.Api.Models.Shared;

namespace ValnoTro.Core.Standard.Services
{
    /// <summary>
    /// Plays one track's preview at a time through the device's <see cref="IAudioPlayer"/>:
    /// Loading until the stream can play, then Playing or Paused, and Ended once closed or played out;
    /// Error when the stream can't be played.
    /// </summary>
    public class AudioService : MvxNotifyPropertyChanged, IAudioService
    {
        private IAudioPlayer _player;
        private PlayStateEnum _state;
        private Track _track;

        public PlayStateEnum State
        {
            get => _state;
            private set => SetProperty(ref _state, value);
        }

        public Track Track
        {
            get => _track;
            private set => SetProperty(ref _track, value);
        }

        public void Play(Track track)
        {
            // The player is resolved here. Play(), Pause and SkipBy need states that only come
            // after this call, and Close guards with ?., so none of them meets a null player.
            _player ??= Mvx.IoCProvider.Resolve<IAudioPlayer>();
            // Stops the previous stream before the new one opens, so two never play at once.
            _player.Stop();

            Track = track;
            // Track is set even on error, so the item that failed can still be matched as current.
            if (string.IsNullOrEmpty(track?.StreamUrl))
            {
                State = PlayStateEnum.Error;
                return;
            }

            State = PlayStateEnum.Loading;
            // Each callback captures its own track, so one from a stream that has since been
            // replaced is ignored by the Track comparison.
            _player.Open(track.StreamUrl, () => Prepared(track), () => Completed(track), () => Failed(track));
        }

        public void Play()
        {
            if (State == PlayStateEnum.Paused)
            {
                _player.Start();
                State = PlayStateEnum.Playing;
            }
        }

        public void Pause()
        {
            if (State == PlayStateEnum.Playing)
            {
                _player.Pause();
                State = PlayStateEnum.Paused;
            }
        }

        /// <summary>Moves the position on; a skip past the track's length (in milliseconds) ends it.</summary>
        public void SkipBy(int seconds)
        {
            if (State != PlayStateEnum.Playing && State != PlayStateEnum.Paused)
            {
                return;
            }

            var position = _player.PositionSeconds + seconds;
            // Example: TrackLength 180000 ms, at 170 s skipping 15 gives 185, and 185000 >= 180000
            // closes the track. A length of 0 or less skips this check.
            if (Track.TrackLength > 0 && position * 1000 >= Track.TrackLength)
            {
                Close();
                return;
            }

            _player.SeekTo(position);
        }

        public void Close()
        {
            _player?.Stop();
            State = PlayStateEnum.Ended;
            Track = null;
        }

        private void Prepared(Track track)
        {
            // A prepared callback arriving after Close (Track null) or after another track started
            // does nothing.
            if (track == Track && State == PlayStateEnum.Loading)
            {
                _player.Start();
                State = PlayStateEnum.Playing;
            }
        }

        private void Failed(Track track)
        {
            if (track == Track)
            {
                State = PlayStateEnum.Error;
            }
        }

        private void Completed(Track track)
        {
            if (track == Track)
            {
                Close();
            }
        }
    }
}
