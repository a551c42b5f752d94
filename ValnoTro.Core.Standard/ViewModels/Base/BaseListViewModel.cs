using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.Statics;
using Xamarin.Forms.Extended;

namespace ValnoTro.Core.Standard.ViewModels.Base
{
    /// <summary>
    /// A list page: the first page of items each time the page comes on screen (so a list shown first
    /// under the login, or under a modal that changed it, is current) and on pull to refresh, the next
    /// page when the last item appears, while the API says there are more.
    /// </summary>
    public abstract class BaseListViewModel<TItem> : BaseViewModel
    {
        protected const int PageSize = 20;

        private object _selectedItem;
        private bool _isRefreshing;
        private int _total;
        private int _refreshes;

        protected BaseListViewModel()
        {
            ListItems = new InfiniteScrollCollection<TItem>
            {
                OnLoadMore = LoadMoreAsync,
                OnCanLoadMore = () => ListItems.Count < _total
            };
            RefreshCommand = new MvxAsyncCommand(RefreshAsync);
        }

        public InfiniteScrollCollection<TItem> ListItems { get; }

        public object SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public IMvxAsyncCommand RefreshCommand { get; }

        public override void ViewAppearing() => _ = RefreshAsync();

        /// <summary>The items from offset on, at most fetch of them, and how many there are in all.</summary>
        protected abstract Task<(IEnumerable<TItem> Items, int Total)> LoadPageAsync(int offset, int fetch);

        /// <summary>
        /// Loads the first page again while a session is stored; when refreshes overlap, the last one
        /// started fills the list.
        /// </summary>
        protected async Task RefreshAsync()
        {
            if (SettingsStorage.Token == null)
            {
                IsRefreshing = false;
                return;
            }

            var refresh = ++_refreshes;
            await RunApiAsync(async () =>
            {
                var page = await LoadPageAsync(0, PageSize);
                if (refresh != _refreshes)
                {
                    return;
                }

                ListItems.Clear();
                foreach (var item in page.Items)
                {
                    ListItems.Add(item);
                }

                _total = page.Total;
            });
            IsRefreshing = false;
        }

        private async Task<IEnumerable<TItem>> LoadMoreAsync()
        {
            var items = Enumerable.Empty<TItem>();
            await RunApiAsync(async () =>
            {
                var page = await LoadPageAsync(ListItems.Count, PageSize);
                items = page.Items.ToList();
                _total = page.Total;
            });
            return items;
        }
    }
}
