/*
 * Exposes the player's current track and state with change notification, so items can bind to
 * them, and the calls that move between states.
 */
using System.ComponentModel;
using ValnoTro.Core.Standard.Models;
using ZendaVia.Web.Api.Models.Shared;

namespace ValnoTro.Core.Standard.Services
{
    /// <summary>The app's track player: which track, in which state.</summary>
    public interface IAudioService : INotifyPropertyChanged
    {
        PlayStateEnum State { get; }
        Track Track { get; }

        void Play(Track track);
        void Play();
        void Pause();
        void SkipBy(int seconds);
        void Close();
    }
}
