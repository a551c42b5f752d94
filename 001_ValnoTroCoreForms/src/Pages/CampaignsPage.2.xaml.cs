using MvvmCross.Forms.Presenters.Attributes;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Forms.Views;
using ValnoTro.Core.Standard.Controls;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Internals;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class CampaignsPage : BaseContentPage<CampaignsViewModel>
    {
        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["BrandBlack"];
            Icon = "browse_campaigns.png";
            Title = "Browse";

            var rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition());
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var header = new StackLayout
            {
                Margin = new Thickness(12, 6, 12, 0),
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(header, 0);

            var filterGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            filterGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var recommendedSwitch = new CustomSwitch();
            Grid.SetRow(recommendedSwitch, 0);
            Grid.SetColumn(recommendedSwitch, 0);
            recommendedSwitch.SetBinding(Switch.IsToggledProperty, "ShowRecommended");
            filterGrid.Children.Add(recommendedSwitch);

            var filterLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrandBone"],
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 14
            };
            Grid.SetRow(filterLabel, 0);
            Grid.SetColumn(filterLabel, 1);
            filterLabel.SetBinding(Label.TextProperty, "ShowFilterText");
            filterGrid.Children.Add(filterLabel);

            var earningSwitch = new CustomSwitch();
            Grid.SetRow(earningSwitch, 0);
            Grid.SetColumn(earningSwitch, 2);
            earningSwitch.SetBinding(Switch.IsToggledProperty, "ShowEarningRange");
            filterGrid.Children.Add(earningSwitch);

            var earningLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["BrandBone"],
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 14
            };
            Grid.SetRow(earningLabel, 0);
            Grid.SetColumn(earningLabel, 3);
            earningLabel.SetBinding(Label.TextProperty, "ShowEarningText");
            filterGrid.Children.Add(earningLabel);

            header.Children.Add(filterGrid);

            Search = new CustomSearchBar
            {
                StyleId = "Search",
                HeightRequest = 25,
                FontSize = 14,
                TextColor = (Color)Application.Current.Resources["BrandBone"],
                PlaceholderColor = (Color)Application.Current.Resources["BrandBone"],
                Placeholder = "Search Genre..."
            };
            Search.SetBinding(SearchBar.TextProperty, "SearchText");
            Search.SetBinding(SearchBar.SearchCommandProperty, "SearchCommand");
            Search.TextChanged += Search_OnTextChanged;
            header.Children.Add(Search);

            rootGrid.Children.Add(header);

            Thickness listMargin;
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                case "WinPhone":
                case "Windows":
                    listMargin = new Thickness(0, 0, 0, 20);
                    break;
                default:
                    listMargin = new Thickness(0);
                    break;
            }

            CampaignListView = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                StyleId = "CampaignListView",
                SeparatorVisibility = SeparatorVisibility.None,
                IsPullToRefreshEnabled = true,
                HasUnevenRows = true,
                Margin = listMargin
            };
            Grid.SetRow(CampaignListView, 1);
            CampaignListView.SetBinding(ListView.SelectedItemProperty, "SelectedItem");
            CampaignListView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            CampaignListView.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            CampaignListView.SetBinding(ListView.ItemsSourceProperty, "ListItems");

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ItemTemplateLoader
            {
                parentValues = new object[] { itemTemplate, CampaignListView, rootGrid, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            CampaignListView.ItemTemplate = itemTemplate;

            var infiniteScroll = new InfiniteScrollBehavior();
            infiniteScroll.SetBinding(InfiniteScrollBehavior.IsLoadingMoreProperty, "IsBusy");
            CampaignListView.Behaviors.Add(infiniteScroll);

            rootGrid.Children.Add(CampaignListView);

            var player = new PlayerControl();
            Grid.SetRow(player, 2);
            rootGrid.Children.Add(player);

            LoadingControl = new LoadingControl
            {
                StyleId = "LoadingControl",
                Color = (Color)Application.Current.Resources["BrandColor"],
                IsRunning = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(LoadingControl, 0);
            Grid.SetRowSpan(LoadingControl, 2);
            LoadingControl.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            rootGrid.Children.Add(LoadingControl);

            Content = rootGrid;
        }
    }
}
