/*
 * Builds the campaign browsing tab in code: a header of filter switches and a search bar, a
 * pull-to-refresh list with infinite scroll, a player strip and a busy overlay, all bound by
 * property name to the page's binding context. Each list cell comes from a lazily loaded template.
 * Its taps and buttons bind to commands on the ListView's own binding context and pass the cell's
 * item as the parameter. Two view-model messages open a repost page or a profile as modals, and
 * they are heard only between OnAppearing and OnDisappearing.
 */
using System;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValnoTro.Core.Forms.Views;
using ValnoTro.Core.Standard.Controls;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Internals;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.Helpers;
using ValnoTro.Core.Standard.Services;
using FFImageLoading.Forms;

namespace ValnoTro.Core.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxTabbedPagePresentation(Position = TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class CampaignsPage : BaseContentPage<CampaignsViewModel>
    {
        public CampaignsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Subscriptions are keyed on this page and undone in OnDisappearing with the same type
            // arguments and message names, so a message sent while the tab is hidden opens
            // nothing.
            MessagingCenter.Subscribe<CampaignsViewModel, RepostForCampaignNavObject>(this, "ShowRepostForCampaign", RepostForCampaignCallback);
            MessagingCenter.Subscribe<CampaignsViewModel, ProfileNavObject>(this, "ShowProfile", ShowProfileCallback);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<CampaignsViewModel, RepostForCampaignNavObject>(this, "ShowRepostForCampaign");
            MessagingCenter.Unsubscribe<CampaignsViewModel, ProfileNavObject>(this, "ShowProfile");
            base.OnDisappearing();
        }

        private void RepostForCampaignCallback(CampaignsViewModel obj, RepostForCampaignNavObject navObject)
        {
            // Each message builds a new page from its nav object and wraps it in a NavigationPage,
            // so the modal gets its own navigation bar.
            Navigation.PushModalAsync(new NavigationPage(new RepostForCampaignPage(navObject)));
        }

        private void ShowProfileCallback(CampaignsViewModel obj, ProfileNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new ProfilePage(navObject)));
        }

        void Search_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // SearchBar runs its bound SearchCommand only when a search is submitted, so clearing
            // the box runs it here by hand with a null parameter; typing any other text does
            // nothing until submit.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                ViewModel.SearchCommand.Execute(null);
            }
        }

        /// <summary>
        /// Lays out three rows: header (auto), list (the rest) and player (auto). The busy overlay
        /// spans header and list and is added last, so it draws above them. Android and the Windows
        /// platform names get a 20-unit bottom margin on the list; other platforms get none. The
        /// fields Search, CampaignListView and LoadingControl are set here. Cell taps read
        /// CampaignListView, so cells must only be built after this has run.
        /// </summary>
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

        /// <summary>
        /// Returns a new template whose factory builds one cell per call: a 100-wide thumbnail
        /// column and a details column, followed by a separator. Plain bindings such as
        /// RepostCampaign.TargetName resolve against the cell's item, because the cell's
        /// BindingContext is that list entry.
        /// </summary>
        DataTemplate CreateCampaignItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var campaignListItem = new Grid { Margin = new Thickness(0, 10, 0, 0) };
                campaignListItem.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
                campaignListItem.ColumnDefinitions.Add(new ColumnDefinition());

                // Cover art with the playback controls on top of it
                var thumbnail = new Grid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 100,
                    HeightRequest = 100,
                    Margin = new Thickness(0, 3, 0, 3)
                };
                Grid.SetColumn(thumbnail, 0);
                // One row and one column, so the image and the player controls share the same
                // cell; the controls are added later and draw on top.
                thumbnail.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                thumbnail.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // Shows the same bundled placeholder both while loading and after a failed load.
                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    LoadingPlaceholder = "motif_black_500x500.png",
                    ErrorPlaceholder = "motif_black_500x500.png"
                };
                image.SetBinding(CachedImage.SourceProperty, "RepostCampaign.TargetImageUrlFull");
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, 0);
                thumbnail.Children.Add(image);

                var playerControls = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The whole overlay hides when CanPlay is false. Inside it, the play, pause and
                // loading glyphs each follow their own flag. For example, IsStopped true with the
                // other two false shows only play.
                playerControls.SetBinding(VisualElement.IsVisibleProperty, "CanPlay");
                Grid.SetRow(playerControls, 0);
                Grid.SetColumn(playerControls, 0);

                var playLabel = new Label { Text = "\uF04B", TextColor = Color.White, FontSize = 30 };
                playLabel.SetBinding(VisualElement.IsVisibleProperty, "IsStopped");
                // A tap runs PlayCommand on the list's binding context with this cell's item as
                // parameter; see CreateItemTap.
                playLabel.GestureRecognizers.Add(CreateItemTap("PlayCommand", campaignListItem));
                playLabel.Effects.Add(CreateShadow());
                playerControls.Children.Add(playLabel);

                var pauseLabel = new Label { Text = "\uF04C", TextColor = Color.White, FontSize = 30 };
                pauseLabel.SetBinding(VisualElement.IsVisibleProperty, "IsPlaying");
                pauseLabel.GestureRecognizers.Add(CreateItemTap("PauseCommand", campaignListItem));
                pauseLabel.Effects.Add(CreateShadow());
                playerControls.Children.Add(pauseLabel);

                // The loading glyph has no tap, so it cannot start or stop playback.
                var loadingLabel = new Label { Text = "\uF110", TextColor = Color.White, FontSize = 30 };
                loadingLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
                playerControls.Children.Add(loadingLabel);

                thumbnail.Children.Add(playerControls);
                campaignListItem.Children.Add(thumbnail);

                // Campaign details and actions
                var detailsColumn = new StackLayout
                {
                    Padding = new Thickness(12, 0, 0, 0),
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(detailsColumn, 1);

                var detailsStack = new StackLayout
                {
                    Margin = new Thickness(0),
                    Orientation = StackOrientation.Vertical,
                    Spacing = 4,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var infoStack = new StackLayout
                {
                    Margin = new Thickness(0),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // A star column holds the name and a fixed 20-wide column holds the hide glyph, so
                // the glyph keeps its place however long the title is.
                var titleGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
                titleGrid.ColumnDefinitions.Add(new ColumnDefinition());
                titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

                var titleLabel = new Label
                {
                    FontSize = 16,
                    TextColor = ResourceColor("BrandLighterGrey"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(titleLabel, 0);
                titleLabel.SetBinding(Label.TextProperty, "RepostCampaign.TargetName");
                titleGrid.Children.Add(titleLabel);

                var hideLabel = new Label
                {
                    Text = "\uF00D",
                    WidthRequest = 15,
                    FontSize = 16,
                    TextColor = ResourceColor("BrandLighterGrey"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(hideLabel, 1);
                hideLabel.GestureRecognizers.Add(CreateItemTap("HideCommand", campaignListItem));
                titleGrid.Children.Add(hideLabel);

                infoStack.Children.Add(titleGrid);

                var submitterLabel = new Label
                {
                    FontSize = 16,
                    TextColor = ResourceColor("BrandLightGrey"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                submitterLabel.SetBinding(Label.TextProperty, "RepostCampaign.Submitter.Name");
                submitterLabel.GestureRecognizers.Add(CreateItemTap("OpenProfileCommand", campaignListItem));
                infoStack.Children.Add(submitterLabel);

                var genreStack = new StackLayout { Orientation = StackOrientation.Horizontal };

                var genreLabel = new Label
                {
                    FontSize = 16,
                    TextColor = ResourceColor("BrandLighterGrey"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                genreLabel.SetBinding(Label.TextProperty, "RepostCampaign.TargetGenre");
                genreStack.Children.Add(genreLabel);

                var commentPlusLabel = new Label
                {
                    Text = "\uF0E5 CommentPlus",
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 14,
                    TextColor = ResourceColor("BrandColor"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                commentPlusLabel.SetBinding(VisualElement.IsVisibleProperty, "IsCommentPlusEligible");
                genreStack.Children.Add(commentPlusLabel);

                infoStack.Children.Add(genreStack);
                detailsStack.Children.Add(infoStack);

                // Invisible stack children take no space. When the item sets exactly one of
                // IsOwnCampaign, CantRepost and CanRepost, a single button appears in the same
                // spot. The first two are disabled with fixed text; only the repost button has a
                // command.
                var ownCampaignButton = CreateActionButton();
                ownCampaignButton.Text = "Your Campaign";
                ownCampaignButton.SetBinding(VisualElement.IsVisibleProperty, "IsOwnCampaign");
                ownCampaignButton.IsEnabled = false;
                detailsStack.Children.Add(ownCampaignButton);

                var notEligibleButton = CreateActionButton();
                notEligibleButton.Text = "Not Eligible";
                notEligibleButton.SetBinding(VisualElement.IsVisibleProperty, "CantRepost");
                notEligibleButton.IsEnabled = false;
                detailsStack.Children.Add(notEligibleButton);

                var repostButton = CreateActionButton();
                repostButton.SetBinding(Button.TextProperty, "RepostText");
                repostButton.SetBinding(VisualElement.IsVisibleProperty, "CanRepost");
                // The command comes from the list's binding context, not from the item, while the
                // parameter is the item itself, matching CreateItemTap.
                repostButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.RepostCommand", source: CampaignListView));
                repostButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: campaignListItem));
                detailsStack.Children.Add(repostButton);

                detailsColumn.Children.Add(detailsStack);
                campaignListItem.Children.Add(detailsColumn);

                var separator = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(20, 0, 20, 0),
                    HeightRequest = 1,
                    BackgroundColor = ResourceColor("BrandBlackOff")
                };

                var root = new StackLayout
                {
                    Padding = new Thickness(12, 0, 12, 0),
                    Orientation = StackOrientation.Vertical
                };
                root.Children.Add(campaignListItem);
                root.Children.Add(separator);

                return new ViewCell { View = root };
            });
        }

        /// <summary>
        /// Binds the tap's command to BindingContext.&lt;commandName&gt; on CampaignListView, which
        /// is the command on whatever the list is bound to. It binds the parameter to the given
        /// grid's BindingContext, which is the cell's item. Example: for HideCommand on the cell of
        /// item X, a tap runs HideCommand of the list's context with X. It reads the
        /// CampaignListView field, so InitializeComponent must have set it.
        /// </summary>
        TapGestureRecognizer CreateItemTap(string commandName, Grid campaignListItem)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + commandName, source: CampaignListView));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: campaignListItem));
            return tap;
        }

        /// <summary>
        /// Returns a new effect on each call, so each play or pause label gets its own instance;
        /// zero offsets with radius 15 centre the shadow on the glyph.
        /// </summary>
        static ShadowEffect CreateShadow()
        {
            return new ShadowEffect
            {
                Radius = 15,
                DistanceX = 0,
                DistanceY = 0,
                Color = Color.Gray
            };
        }

        /// <summary>
        /// Gives the three cell buttons a shared shape. Values set here are local and win over the
        /// same properties in PrimaryActionButtonStyle. That style is attached as a dynamic
        /// resource, so later changes to the resource reach existing buttons. Scale 0.7 shrinks the
        /// drawn button, so the 20 font shows at about 14.
        /// </summary>
        static Button CreateActionButton()
        {
            var button = new Button
            {
                Margin = new Thickness(0, -5, 0, 0),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderRadius = 5,
                FontSize = 20,
                Scale = 0.7,
                MinimumWidthRequest = 200
            };
            button.SetDynamicResource(VisualElement.StyleProperty, "PrimaryActionButtonStyle");
            return button;
        }

        /// <summary>
        /// Looks the key up in the page's own resources first, then in the application's. The
        /// application lookup throws if the key is absent there too, and the cast throws if the
        /// value is not a Color.
        /// </summary>
        Color ResourceColor(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Color)value;
            }

            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Set once by InitializeComponent and read by the cell builders afterwards.
        /// </summary>
        CustomSearchBar Search;
        ListView CampaignListView;
        LoadingControl LoadingControl;

        /// <summary>Builds each campaign cell from the page's item template.</summary>
        private sealed class ItemTemplateLoader
        {
            internal object[] parentValues;
            internal CampaignsPage root;

            /// <summary>
            /// Each call builds a fresh template from root and takes its content, so every cell the
            /// ListView asks for is a new ViewCell with its own bindings.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateCampaignItemTemplate().CreateContent();
        }
    }
}
