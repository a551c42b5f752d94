using System;
using ValnoTro.Core.Standard.ViewModels.Base;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.ViewModels
{
    public class ProfileViewModel : BaseViewModel
    {
        /// <summary>Hands the member shown to onLoaded; none is held yet.</summary>
        public void LoadUser(Action<UserSummary> onLoaded, Action<Exception> onError) => onLoaded?.Invoke(null);
    }
}
