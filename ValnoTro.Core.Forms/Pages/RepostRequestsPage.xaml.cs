/*
 * Builds the requests tab of a tabbed MvvmCross page in code and turns view-model messages into
 * modal navigation. InitializeComponent lays out a three-row grid, with a status strip on top, a
 * pull-to-refresh list in the middle and a player control at the bottom. Each control binds by
 * property name to the page's binding context. Each list cell comes from ItemTemplateLoader, which
 * reaches the page's resources and the list itself through its parentValues array. This lets cell
 * buttons call commands on the list's binding context, passing the cell's item. While the page is
 * on screen it listens for three MessagingCenter messages sent by RepostRequestsViewModel and
 * pushes the matching modal page, and it stops listening when it disappears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.IoC;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Controls;
using MvvmCross.ViewModels;
using MvvmCross;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using System.Collections.Generic;
using Xamarin.Forms.Extended;
using Plugin.Badge.Abstractions;
using ValnoTro.Core.Forms.Converters;
using ValnoTro.Core.Forms.Views;
using ValnoTro.Core.Standard.Extensions;
using System.Linq;
using FFImageLoading.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms.Internals;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class RepostRequestsPage : BaseContentPage<RepostRequestsViewModel>
    {
        /// <summary>
        /// The whole visual tree, its resources and its name scope are created by the private
        /// InitializeComponent below, not loaded from XAML.
        /// </summary>
        public RepostRequestsPage()
	    {
	        InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Subscriptions are added on every appearance and removed in OnDisappearing; the
            // pairing keeps one handler per message, since subscribing again without unsubscribing
            // would register a second callback and push each modal twice.
            MessagingCenter.Subscribe<RepostRequestsViewModel, RepostRequestNavObject>(this, "ShowAcceptRepostRequest", AcceptRepostCallback);
            MessagingCenter.Subscribe<RepostRequestsViewModel, RepostRequestNavObject>(this, "ShowRejectRepostRequest", RejectRepostCallback);
            MessagingCenter.Subscribe<RepostRequestsViewModel>(this, "OpenProfileSettings", ProfileSettingsCallback);

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // The generic arguments and message names must match those used in OnAppearing
            // exactly, or the earlier subscription stays registered.
            MessagingCenter.Unsubscribe<RepostRequestsViewModel, RepostRequestNavObject>(this, "ShowAcceptRepostRequest");
            MessagingCenter.Unsubscribe<RepostRequestsViewModel, RepostRequestNavObject>(this, "ShowRejectRepostRequest");
            MessagingCenter.Unsubscribe<RepostRequestsViewModel>(this, "OpenProfileSettings");

            base.OnDisappearing();
        }

        /// <summary>
        /// Wraps the accept page in a NavigationPage so the modal gets its own navigation stack;
        /// navObject carries the request the accept page works on.
        /// </summary>
        void AcceptRepostCallback(RepostRequestsViewModel sender, RepostRequestNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new AcceptRepostRequestPage(navObject)));
        }

        /// <summary>
        /// Same pattern as the accept callback, opening the reject page for the request in
        /// navObject.
        /// </summary>
        void RejectRepostCallback(RepostRequestsViewModel sender, RepostRequestNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new RejectRepostRequestPage(navObject)));
        }

        /// <summary>
        /// The settings page is created directly rather than through the presenter, so its view
        /// model is loaded by hand. The IoC container's IMvxViewModelLoader builds a
        /// UserSettingsViewModel from a request with an empty bundle, and the result is set as the
        /// page's ViewModel before the modal push.
        /// </summary>
        async void ProfileSettingsCallback(RepostRequestsViewModel sender)
        {
            //assign viewmodel to the view via code
            var userSettingsViewModel = (UserSettingsViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(typeof(UserSettingsViewModel), new MvxBundle(), null), null);
            await Navigation.PushModalAsync(new NavigationPage(new UserSettingsPage() { ViewModel = userSettingsViewModel }));
        }

		/// <summary>
		/// The resource dictionary is filled first because the notice panel reads
		/// InverseBooleanConverter back from it and item cells find ImageSourceConverter there. Row
		/// 0 stacks three controls: the response-rate and notice panels bind to
		/// IsAcceptingSubmissions and its inverse, so one of them shows, and the loading control
		/// overlays them while IsBusy. The empty-state grid is the list header, shown when
		/// NoRequests. The template exists before parentValues is filled, which works because the
		/// loader only runs when cells are made. The list is then registered as RepostListView in
		/// the page's name scope.
		/// </summary>
		private void InitializeComponent()
		{
			Resources = new ResourceDictionary
			{
				{ "ImageSourceConverter", new UrlToUriImageSourceConverter() },
				{ "InverseBooleanConverter", new InverseBooleanConverter() }
			};

			BackgroundColor = GetAppResource<Color>("BrandBlack");
			Icon = "repost.png";
			Title = "Requests";
			this.SetBinding(TabBadge.BadgeTextProperty, "BadgeCount");
			SetValue(TabBadge.BadgeColorProperty, Color.Red);

			var layoutGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 0
			};
			layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			layoutGrid.RowDefinitions.Add(new RowDefinition());
			layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Response rate, shown while accepting submissions
			var responseRatePanel = new StackLayout { Margin = new Thickness(20) };
			Grid.SetRow(responseRatePanel, 0);
			responseRatePanel.SetBinding(IsVisibleProperty, "IsAcceptingSubmissions");

			var responseRateLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = GetAppResource<Color>("BrandBone"),
				FontSize = 16
			};
			responseRateLabel.SetBinding(Label.TextProperty, "ResponseRateText");
			responseRatePanel.Children.Add(responseRateLabel);
			layoutGrid.Children.Add(responseRatePanel);

			// Notice, shown while not accepting submissions
			var notAcceptingPanel = new StackLayout { Margin = new Thickness(20) };
			Grid.SetRow(notAcceptingPanel, 0);
			notAcceptingPanel.SetBinding(IsVisibleProperty, new Binding("IsAcceptingSubmissions", converter: (IValueConverter)Resources["InverseBooleanConverter"]));

			var notAcceptingLabel = new Label
			{
				Text = "You are not currently accepting requests",
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = GetAppResource<Color>("BrandBone"),
				FontSize = 16
			};
			notAcceptingPanel.Children.Add(notAcceptingLabel);

			var changeSettingsButton = new Button
			{
				Margin = new Thickness(0, 12, 0, 20),
				VerticalOptions = LayoutOptions.End,
				Text = "Change Settings",
				IsEnabled = true
			};
			changeSettingsButton.SetDynamicResource(StyleProperty, "PrimaryActionButtonStyle");
			changeSettingsButton.SetBinding(Button.CommandProperty, "ShowUserSettingsCommand");
			notAcceptingPanel.Children.Add(changeSettingsButton);
			layoutGrid.Children.Add(notAcceptingPanel);

			// Request list
			var requestsList = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
			{
				SeparatorVisibility = SeparatorVisibility.None,
				IsPullToRefreshEnabled = true,
				HasUnevenRows = true
			};
			Grid.SetRow(requestsList, 1);
			requestsList.SetBinding(ListView.SelectedItemProperty, "SelectedItem");
			requestsList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
			requestsList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
			requestsList.SetBinding(ListView.ItemsSourceProperty, "ListItems");

			var listMargin = new OnPlatform<Thickness>();
			listMargin.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = new Thickness(0, 0, 0, 0) });
			listMargin.Platforms.Add(new On { Platform = new List<string> { "Android", "WinPhone", "Windows" }, Value = new Thickness(0, 0, 0, 20) });
			requestsList.Margin = listMargin;

			// Empty-state header
			var emptyHeader = new Grid { BackgroundColor = GetAppResource<Color>("BrandBlack") };
			emptyHeader.SetBinding(IsVisibleProperty, "NoRequests");
			emptyHeader.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var emptyPanel = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			Grid.SetRow(emptyPanel, 0);

			var emptyLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				Text = "You have no requests waiting",
				TextColor = GetAppResource<Color>("InverseTextColor"),
				HorizontalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				FontSize = 24
			};
			emptyPanel.Children.Add(emptyLabel);
			emptyHeader.Children.Add(emptyPanel);
			requestsList.Header = emptyHeader;

			var itemTemplateLoader = new ItemTemplateLoader { root = this };
			var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
			itemTemplateLoader.parentValues = new object[] { itemTemplate, requestsList, layoutGrid, this };
			requestsList.ItemTemplate = itemTemplate;

			var infiniteScroll = new InfiniteScrollBehavior();
			infiniteScroll.SetBinding(InfiniteScrollBehavior.IsLoadingMoreProperty, "IsBusy");
			requestsList.Behaviors.Add(infiniteScroll);
			layoutGrid.Children.Add(requestsList);

			// Player
			var player = new PlayerControl();
			Grid.SetRow(player, 2);
			layoutGrid.Children.Add(player);

			// Loading indicator
			var loadingControl = new LoadingControl
			{
				Color = GetAppResource<Color>("BrandColor"),
				IsRunning = true,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(loadingControl, 0);
			loadingControl.SetBinding(IsVisibleProperty, "IsBusy");
			layoutGrid.Children.Add(loadingControl);

			RepostListView = requestsList;
			LoadingControl = loadingControl;
			INameScope nameScope = new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("RepostListView", requestsList);

			Content = layoutGrid;
		}

		/// <summary>
		/// Reads an application-level resource and casts it; an unknown key throws, and so does a
		/// value of another type, so every key passed here must exist in the application's
		/// resources.
		/// </summary>
		private static T GetAppResource<T>(string key)
		{
			return (T)Application.Current.Resources[key];
		}

        private sealed partial class ItemTemplateLoader
        {
            /// <summary>
            /// Runs each time the list needs a new cell, so parentValues and the page's name scope
            /// must already be set up by InitializeComponent. The cell grid has two rows and two
            /// columns, a 100-unit column and a star column. The submitter row spans row 0, the
            /// image and playback controls sit in column 0 of row 1, and the text details sit in
            /// column 1. Action buttons and a separator follow the grid in the cell's vertical
            /// stack.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The list is looked up by name so the command bindings below can use its
                // BindingContext, inherited from the page, instead of the cell's item.
                object repostListView = FindReference("RepostListView");

                Grid repostListItem = new Grid
                {
                    StyleId = "RepostListItem",
                    Margin = new Thickness(0, 10, 0, 0),
                    RowDefinitions = { new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) }, new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) } },
                    ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(100) }, new ColumnDefinition() }
                };

                CircleImage avatar = new CircleImage
                {
                    BorderColor = (Color)FindResource("BrandLighterGrey"),
                    BorderThickness = 1,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 50,
                    WidthRequest = 50
                };
                // The avatar URL passes through ImageSourceConverter, which FindResource finds in
                // the page's Resources before any fallback to the application.
                avatar.SetBinding(Image.SourceProperty, new Binding("RepostRequest.Submitter.AvatarUrlFull", converter: (IValueConverter)FindResource("ImageSourceConverter")));

                Label submitterMessage = new Label
                {
                    FontSize = 18,
                    TextColor = (Color)FindResource("BrandLighterGrey"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                submitterMessage.SetBinding(Label.TextProperty, "FormattedSubmitterMessage");

                StackLayout submitterRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { avatar, submitterMessage }
                };
                // The whole avatar-and-message row is hidden when the item reports no submitter
                // message.
                submitterRow.SetBinding(VisualElement.IsVisibleProperty, "HasSubmitterMessage");
                // Left 0, right 2, top 0, bottom 1 are exclusive bounds, so the row covers both
                // columns of the first grid row.
                repostListItem.Children.Add(submitterRow, 0, 2, 0, 1);

                CachedImage targetImage = new CachedImage
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    LoadingPlaceholder = "motif_black_500x500.png",
                    ErrorPlaceholder = "motif_black_500x500.png",
                    Aspect = Aspect.AspectFill
                };
                // The same placeholder is shown while the image loads and when loading fails.
                targetImage.SetBinding(CachedImage.SourceProperty, "RepostRequest.TargetImageUrlFull");

                Label playLabel = new Label
                {
                    Text = "\uf04B",
                    TextColor = Color.White,
                    FontSize = 30,
                    Effects = { new ShadowEffect { Radius = 15, DistanceX = 0, DistanceY = 0, Color = Color.Gray } }
                };
                // Play, pause and loading labels each follow their own item flag, and the stack
                // holding them is hidden as a whole when the item's CanPlay is false.
                playLabel.SetBinding(VisualElement.IsVisibleProperty, "IsStopped");
                TapGestureRecognizer playGesture = new TapGestureRecognizer();
                // The command comes from the list's binding context and the parameter from the
                // cell grid's binding context, the item itself. For example, tapping play on the
                // third row calls PlayCommand with the third item.
                playGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PlayCommand", source: repostListView));
                playGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: repostListItem));
                playLabel.GestureRecognizers.Add(playGesture);

                Label pauseLabel = new Label
                {
                    Text = "\uf04c",
                    TextColor = Color.White,
                    FontSize = 30,
                    Effects = { new ShadowEffect { Radius = 15, DistanceX = 0, DistanceY = 0, Color = Color.Gray } }
                };
                pauseLabel.SetBinding(VisualElement.IsVisibleProperty, "IsPlaying");
                TapGestureRecognizer pauseGesture = new TapGestureRecognizer();
                // Same pairing as the play gesture, invoking PauseCommand with this cell's item.
                pauseGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PauseCommand", source: repostListView));
                pauseGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: repostListItem));
                pauseLabel.GestureRecognizers.Add(pauseGesture);

                Label loadingLabel = new Label
                {
                    Text = "\uf110",
                    TextColor = Color.White,
                    FontSize = 30
                };
                loadingLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

                StackLayout playbackControls = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children = { playLabel, pauseLabel, loadingLabel }
                };
                playbackControls.SetBinding(VisualElement.IsVisibleProperty, "CanPlay");

                // Image and playback controls share cell 0,0, so the controls are drawn centred on
                // top of the image inside a 100 by 100 box.
                Grid playerGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 100,
                    HeightRequest = 100,
                    Margin = new Thickness(0, 3, 0, 3),
                    RowDefinitions = { new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) } },
                    ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) } },
                    Children =
                    {
                        { targetImage, 0, 0 },
                        { playbackControls, 0, 0 }
                    }
                };
                // Placed in column 0 of row 1, below the submitter row and beside the text
                // details.
                repostListItem.Children.Add(playerGrid, 0, 1);

                Label submitterName = new Label
                {
                    FontSize = 18,
                    TextColor = (Color)FindResource("BrandLighterGrey"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                submitterName.SetBinding(Label.TextProperty, "RepostRequest.Submitter.Name");

                Label targetName = new Label
                {
                    FontSize = 16,
                    TextColor = (Color)FindResource("BrandLighterGrey"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                targetName.SetBinding(Label.TextProperty, "RepostRequest.TargetName");

                Label targetGenre = new Label
                {
                    FontSize = 16,
                    TextColor = (Color)FindResource("BrandLightGrey"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                targetGenre.SetBinding(Label.TextProperty, "RepostRequest.TargetGenre");

                Label commentPlus = new Label
                {
                    Text = "\uF0E5 CommentPlus",
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 14,
                    TextColor = (Color)FindResource("BrandColor"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                // The marker next to the genre appears only for items flagged as eligible.
                commentPlus.SetBinding(VisualElement.IsVisibleProperty, "IsCommentPlusEligible");

                Label timeLeft = new Label
                {
                    FontSize = 16,
                    TextColor = (Color)FindResource("BrandLighterGrey"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                timeLeft.SetBinding(Label.TextProperty, "TimeLeftText");

                // Stacks, 4 units apart, the submitter name, the target name, the genre with its
                // optional marker, and a glyph followed by the time-left text.
                StackLayout details = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Orientation = StackOrientation.Vertical,
                    Spacing = 4,
                    Children =
                    {
                        submitterName,
                        targetName,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { targetGenre, commentPlus }
                        },
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Margin = new Thickness(0, 3, 0, 0),
                            Children =
                            {
                                new Label { Text = "\uF017", TextColor = (Color)FindResource("BrandLighterGrey") },
                                timeLeft
                            }
                        }
                    }
                };

                StackLayout infoColumn = new StackLayout
                {
                    Padding = new Thickness(12, 0, 0, 0),
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        details,
                        new StackLayout
                        {
                            Padding = new Thickness(12, 0, 0, 0),
                            Spacing = 0,
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                new StackLayout
                                {
                                    Margin = new Thickness(0, 0, 0, 0),
                                    Orientation = StackOrientation.Vertical
                                }
                            }
                        }
                    }
                };
                // Placed in column 1 of row 1, to the right of the image.
                repostListItem.Children.Add(infoColumn, 1, 1);

                Button repostButton = new Button
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    BorderRadius = 5,
                    FontSize = 20,
                    Scale = 0.7,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                repostButton.SetDynamicResource(VisualElement.StyleProperty, "PrimaryActionButtonStyle");
                repostButton.SetBinding(Button.TextProperty, "RepostText");
                // Like the play gesture, the command comes from the list's binding context and the
                // item is the parameter; the button text comes from the item's RepostText.
                repostButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.RepostCommand", source: repostListView));
                repostButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: repostListItem));

                Button rejectButton = new Button
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    BorderRadius = 5,
                    FontSize = 20,
                    Scale = 0.7,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = "Reject"
                };
                rejectButton.SetDynamicResource(VisualElement.StyleProperty, "PrimaryActionButtonStyle");
                // Same pairing as the repost button, invoking RejectCommand with this cell's item.
                rejectButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.RejectCommand", source: repostListView));
                rejectButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: repostListItem));

                Grid actions = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 3, 0, 3),
                    RowDefinitions = { new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) } },
                    ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Star } },
                    Children =
                    {
                        { repostButton, 0, 0 },
                        { rejectButton, 1, 0 }
                    }
                };
                // The two star columns give each button half the width, and the pair's visibility
                // follows the item's IsRunning.
                actions.SetBinding(VisualElement.IsVisibleProperty, "IsRunning");

                BoxView separator = new BoxView
                {
                    BackgroundColor = (Color)FindResource("BrandBlackOff"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(20, 0, 20, 0),
                    HeightRequest = 1
                };

                // The cell pads its content 12 units on each side, and the one-unit separator is
                // inset a further 20 units.
                return new ViewCell
                {
                    View = new StackLayout
                    {
                        Padding = new Thickness(12, 0, 12, 0),
                        Orientation = StackOrientation.Vertical,
                        Children = { repostListItem, actions, separator }
                    }
                };
            }

            /// <summary>
            /// Checks the Resources of each VisualElement in parentValues in array order, which is
            /// the list, the layout grid and then the page, and returns the first hit. Otherwise it
            /// falls back to the application dictionary, which throws for an unknown key. With the
            /// shown setup, converters resolve from the page and brand colours from the
            /// application.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (VisualElement parent in parentValues.OfType<VisualElement>())
                {
                    if (parent.Resources.TryGetValue(key, out object value))
                        return value;
                }
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// Returns the first object registered under name in the name scope of an element in
            /// parentValues; elements without a scope are skipped by the null-conditional call. The
            /// page's scope is the one holding RepostListView, and null comes back if nothing
            /// matches.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (BindableObject parent in parentValues.OfType<BindableObject>())
                {
                    object found = NameScope.GetNameScope(parent)?.FindByName(name);
                    if (found != null)
                        return found;
                }
                return null;
            }
        }

        /// <summary>
        /// Set at the end of InitializeComponent to the list and loading control it created.
        /// </summary>
        ListView RepostListView;
        LoadingControl LoadingControl;

        private sealed partial class ItemTemplateLoader
        {
            /// <summary>
            /// Filled in InitializeComponent with the template, the list, the layout grid and the
            /// page, in that order; FindResource and FindReference search it in that order.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// The page that created this loader.
            /// </summary>
            internal RepostRequestsPage root;
        }
    }
}
