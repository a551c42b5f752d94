/*
 * Every change the audio service announces re-raises all of this item's properties, so each item
 * in a list recomputes its flags against the shared player.
 */
using MvvmCross.ViewModels;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.Services;
using ZendaVia.Web.Api.Models.Shared;

namespace ValnoTro.Core.Standard.ViewModels.Base
{
    /// <summary>A list item with a track that the player can play; its flags follow the player.</summary>
    public abstract class PlayableItemViewModel : MvxNotifyPropertyChanged
    {
        private readonly IAudioService _audioService;

        protected PlayableItemViewModel(IAudioService audioService, Track track)
        {
            _audioService = audioService;
            Track = track;
            _audioService.PropertyChanged += (sender, e) => RaiseAllPropertiesChanged();
        }

        public Track Track { get; }

        public bool CanPlay => !string.IsNullOrEmpty(Track?.StreamUrl);

        public bool IsLoading => IsCurrent && _audioService.State == PlayStateEnum.Loading;

        public bool IsPlaying => IsCurrent && _audioService.State == PlayStateEnum.Playing;

        /// <summary>
        /// True when paused, errored, ended or another track is current.
        /// </summary>
        public bool IsStopped => !IsLoading && !IsPlaying;

        /// <summary>
        /// Matches by Id, not by object, so an item holding a separate copy of the playing track
        /// still counts as current.
        /// </summary>
        private bool IsCurrent => Track != null && _audioService.Track?.Id == Track.Id;
    }
}
