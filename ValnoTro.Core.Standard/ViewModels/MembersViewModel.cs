/*
 * Lists members found by a name-or-genre search, page by page, and wraps each one in an item that
 * shows its response rate and the credits a request costs. LoadPageAsync reads SearchText at load
 * time, so SearchCommand just reruns the base list's refresh, which calls LoadPageAsync with an
 * offset and a page size. Opening a profile or a request does not navigate from here. It sends a
 * MessagingCenter message carrying a navigation object built from the item's User, and the page
 * acts on that message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.Users;
using ZendaVia.Web.Api.Models.Users.Params;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>The members to ask for a repost, searched by name or genre; a profile or a request opens from each.</summary>
    public class MembersViewModel : BaseListViewModel<MemberItemViewModel>
    {
        private readonly IUserDataSource _userDataSource;
        private string _searchText;

        public MembersViewModel(IUserDataSource userDataSource)
        {
            _userDataSource = userDataSource;
            // The command needs no argument of its own because the search term is read from
            // SearchText when the page loads.
            SearchCommand = new MvxAsyncCommand(RefreshAsync);
            OpenProfileCommand = new MvxCommand<MemberItemViewModel>(item
                => MessagingCenter.Send(this, "ShowProfile", new ProfileNavObject { User = item.User }));
            RequestCommand = new MvxCommand<MemberItemViewModel>(item
                => MessagingCenter.Send(this, "ShowRequestRepost", new SelectNavObject { SelectionFor = SelectionForEnum.Requested, User = item.User }));
        }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public IMvxCommand SearchCommand { get; }

        public IMvxCommand OpenProfileCommand { get; }

        public IMvxCommand RequestCommand { get; }

        protected override async Task<(IEnumerable<MemberItemViewModel> Items, int Total)> LoadPageAsync(int offset, int fetch)
        {
            // SearchText is passed as it stands, null or empty included, so the API decides what
            // an empty search returns.
            var page = await _userDataSource.SearchUsersAsync(new UserSearchParamsV2 { NameOrGenre = SearchText, Offset = offset, Fetch = fetch });
            // Select is lazy, so the item view models are built only when the base list enumerates
            // the sequence.
            return (page.Results.Select(user => new MemberItemViewModel(user)), page.Total);
        }
    }

    public class MemberItemViewModel
    {
        public MemberItemViewModel(User user)
        {
            User = user;
        }

        public User User { get; }

        /// <summary>
        /// A pattern match on int: a null rate gives the fallback text, and a rate of 87 gives "87%
        /// response rate".
        /// </summary>
        public string ResponseRateText => User.StandardResponseRate is int rate ? $"{rate}% response rate" : "No response rate yet";

        public string RequestText => $"Request {User.StandardCreditCost} credits";
    }
}
