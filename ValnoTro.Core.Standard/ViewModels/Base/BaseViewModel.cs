using System;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using ValnoTro.Core.Standard.Helpers;
using ValnoTro.Core.Standard.Models;

namespace ValnoTro.Core.Standard.ViewModels.Base
{
    /// <summary>
    /// The base of every view model a page binds to: a message the page shows as an alert when it
    /// changes, and whether work is under way.
    /// </summary>
    public abstract class BaseViewModel : MvxViewModel
    {
        private UserMessage _message;
        private bool _isBusy;

        public UserMessage Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// Runs a call to the web API with IsBusy set; an API error becomes the Message. Returns
        /// whether the call succeeded.
        /// </summary>
        protected async Task<bool> RunApiAsync(Func<Task> call)
        {
            IsBusy = true;
            try
            {
                await call();
                return true;
            }
            catch (ApiException e)
            {
                Message = new UserMessage("Error", e.Message);
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
