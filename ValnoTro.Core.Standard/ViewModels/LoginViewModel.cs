/*
 * Starts SoundCloud sign-in by sending the page a message with a sign-in URL built from a new
 * value on each tap.
 */
using System;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;

namespace ValnoTro.Core.Standard.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        public LoginViewModel()
        {
            SoundcloudLoginCommand = new MvxCommand(() =>
                MessagingCenter.Send(this, "LoginWithSoundcloud", ApiSettings.SoundcloudSignInUrl(Guid.NewGuid().ToString("N"))));
        }

        /// <summary>Asks the page to show SoundCloud's sign-in page.</summary>
        public IMvxCommand SoundcloudLoginCommand { get; }
    }
}
