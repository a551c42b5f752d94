/*
 * Keeps a small player bar in step with a shared audio service that it resolves from the MvvmCross
 * container. The service's property changes are posted to the main thread: a State change sets
 * which images are visible, and a Track change refreshes the picture and labels. Taps on the bar
 * call back into the service and do not change the view directly; the view updates when the
 * resulting change events arrive. Dispose is the only place the handler is removed, so the service
 * holds on to the view until it is called.
 */
using MvvmCross;
using ValnoTro.Core.Standard.Extensions;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.Services;
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Views
{
    public partial class PlayerControl : ContentView, IDisposable
    {
        private readonly IAudioService _audioService;                          

        public PlayerControl()
        {
            InitializeComponent();

            _audioService = Mvx.IoCProvider.Resolve<IAudioService>();
            _audioService.PropertyChanged += _audioService_PropertyChanged;
            // Both refreshes are queued instead of waiting for an event, so a player that is
            // already running is shown at once. They run after the constructor has returned.
            Device.BeginInvokeOnMainThread(CheckPlayerState);
            Device.BeginInvokeOnMainThread(UpdateDisplay);
        }

        public void Dispose()
        {
            _audioService.PropertyChanged -= _audioService_PropertyChanged;
        }

        private void _audioService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each update touches UI elements, so it is posted to the main thread. Other property
            // names are ignored.
            switch(e.PropertyName)
            {
                case nameof(_audioService.State):
                    Device.BeginInvokeOnMainThread(CheckPlayerState);
                    break;
                case nameof(_audioService.Track):
                    Device.BeginInvokeOnMainThread(UpdateDisplay);
                    break;
            }
        }

        void CheckPlayerState()
        {            
            // Ended or Error hides the whole bar. States not listed here leave every visibility as
            // it was.
            switch(_audioService.State)
            {
                case PlayStateEnum.Ended:
                case PlayStateEnum.Error:
                    IsVisible = false;
                    break;
                case PlayStateEnum.Loading:
                    IsVisible = true;
                    PlayImage.IsVisible = false;
                    PauseImage.IsVisible = false;
                    LoadImage.IsVisible = true;
                    SkipImage.IsVisible = false;
                    break;
                case PlayStateEnum.Playing:
                    IsVisible = true;
                    PlayImage.IsVisible = false;
                    PauseImage.IsVisible = true;
                    LoadImage.IsVisible = false;
                    SkipImage.IsVisible = true;
                    break;
                case PlayStateEnum.Paused:
                    IsVisible = true;
                    PlayImage.IsVisible = true;
                    PauseImage.IsVisible = false;
                    LoadImage.IsVisible = false;
                    SkipImage.IsVisible = true;
                    break;
            }
        }

        private void Controls_Tapped(object sender, EventArgs e)
        {
            // One tap area toggles playback. Taps while loading, or in any other state, do
            // nothing.
            switch(_audioService.State)
            {
                case PlayStateEnum.Playing:
                    _audioService.Pause();
                    break;
                case PlayStateEnum.Paused:
                    _audioService.Play();
                    break;
            }            
        }

        private void Skip_Tapped(object sender, EventArgs e)
        {
            // Skipping is allowed only while a track is playing or paused.
            if(_audioService.State == PlayStateEnum.Playing
                || _audioService.State == PlayStateEnum.Paused)
            {
                _audioService.SkipBy(30);
            }            
        }

        private void Close_Tapped(object sender, EventArgs e)
        {
            _audioService.Close();
        }

        private void UpdateDisplay()
        {
            // With no track, the labels and image keep their previous values.
            if(_audioService.Track == null)
            {
                return;
            }

            // The picture is replaced only when a URL is present, so a track without one keeps the
            // previous track's image.
            if(!string.IsNullOrEmpty(_audioService.Track?.ImageUrlFull))
            {
                TrackImage.Source = new UriImageSource()
                {
                    CachingEnabled = true,
                    Uri = new Uri(_audioService.Track.ImageUrlFull)
                };
            }            

            UserLabel.Text = _audioService.Track.ExternalUserName;
            // The Truncate extension caps the title at 50.
            TitleLabel.Text = _audioService.Track.Name.Truncate(50);            
        }
    }
}
