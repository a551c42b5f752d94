/*
 * Builds the repost-for-campaign screen entirely in code and binds it to
 * RepostForCampaignViewModel, which is loaded from a RepostForCampaignNavObject serialized into an
 * MvvmCross bundle. The constructor runs InitializeComponent and then BuildContent. BuildContent
 * replaces the page's Resources and Content with a four-row grid: artwork, header, options, and a
 * busy overlay spanning all rows. While visible, the page handles two view-model messages.
 * "CloseRepostForCampaign" pops this modal, and "ShowRateRepost" pushes a RateRepostPage modally
 * on top of it.
 */
using System;
using ValnoTro.Core.Standard.Controls;
using ValnoTro.Core.Forms.Pages.Base;
using Xamarin.Forms;
using ValnoTro.Core.Standard.ViewModels;
using Newtonsoft.Json;
using MvvmCross;
using System.Collections.Generic;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ImageCircle.Forms.Plugin.Abstractions;
using ValnoTro.Core.Forms.Converters;
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Presenters.Attributes;
using Newtonsoft.Json.Linq;
using Humanizer;
using FFImageLoading.Forms;
using Plugin.Badge.Abstractions;

namespace ValnoTro.Core.Forms.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
	[MvxContentPagePresentation(WrapInNavigationPage = false)]
	[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class RepostForCampaignPage : BaseContentPage<RepostForCampaignViewModel> {
        public RepostForCampaignPage()
        {
            InitializeComponent();
            // BuildContent assigns Resources and Content, so whatever InitializeComponent set for
            // those is replaced.
            BuildContent();
		}

        protected override void OnAppearing() {
            // Both subscriptions exist only between appearing and disappearing, and their
            // Unsubscribe calls use the same type arguments and names.
            MessagingCenter.Subscribe<RepostForCampaignViewModel>(this, "CloseRepostForCampaign", CloseRepostForCampaignCallback);
            MessagingCenter.Subscribe<RepostForCampaignViewModel, RateRepostNavObject>(this, "ShowRateRepost", ShowRateRepostCallback);
            base.OnAppearing();
        }

        protected override void OnDisappearing() {
            MessagingCenter.Unsubscribe<RepostForCampaignViewModel>(this, "CloseRepostForCampaign");
            MessagingCenter.Unsubscribe<RepostForCampaignViewModel, RateRepostNavObject>(this, "ShowRateRepost");
            base.OnDisappearing();
        }

        public RepostForCampaignPage(RepostForCampaignNavObject navObject) : this() {
            // The key "RepostForCampaignNavObject" has to match the key the view model reads.
            var args = new Dictionary<string, string>() {
                {"RepostForCampaignNavObject",JsonConvert.SerializeObject(navObject) }
            };
            ViewModel = (RepostForCampaignViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(typeof(RepostForCampaignViewModel), new MvxBundle(args), null), null, null);
        }

        private void ShowRateRepostCallback(RepostForCampaignViewModel arg1, RateRepostNavObject navObject) {
            // RateRepostPage, when it closes, pops itself and sends "PopAllModals".
            Navigation.PushModalAsync(new NavigationPage(new RateRepostPage(navObject)));
        }

        private async void CloseRepostForCampaignCallback(RepostForCampaignViewModel obj) {
            // Failures to pop are ignored, so the close message never throws out of this handler.
            try {
                await Navigation.PopModalAsync();
            } catch (Exception) {
                // ignored
            }
        }

        /// <summary>
        /// Requires Application.Current to exist and the key to be present with a Color value. The
        /// indexer throws on a missing key, and the cast throws on any other type.
        /// </summary>
        private static Color ResourceColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        private static Label CreateBoneLabel(string textPath)
        {
            var label = new Label { TextColor = ResourceColor("BrandBone") };
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        /// <summary>
        /// Builds a switch with a label beside it. Switch.IsToggled binds two-way by default, so
        /// flipping the switch writes togglePath back to the view model.
        /// </summary>
        private static StackLayout CreateSwitchRow(string togglePath, string textPath)
        {
            var toggle = new CustomSwitch();
            toggle.SetBinding(Switch.IsToggledProperty, togglePath);

            var row = new StackLayout { Orientation = StackOrientation.Horizontal };
            row.Children.Add(toggle);
            row.Children.Add(CreateBoneLabel(textPath));
            return row;
        }

        /// <summary>
        /// Comment hints show only when IsCommentPlusEligible is true.
        /// </summary>
        private static Label CreateCommentHintLabel(string text)
        {
            var label = new Label
            {
                Text = text,
                TextColor = ResourceColor("BrandBone"),
                FontSize = 12
            };
            label.SetBinding(VisualElement.IsVisibleProperty, "IsCommentPlusEligible");
            return label;
        }

        private static BoxView CreateSeparator()
        {
            return new BoxView
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 1,
                WidthRequest = 200,
                Margin = new Thickness(0, 12, 0, 12),
                Color = Color.FromRgb(91, 93, 104)
            };
        }

        private void BuildContent()
        {
            var imageSourceConverter = new UrlToUriImageSourceConverter();
            var inverseBooleanConverter = new InverseBooleanConverter();

            // The converters are registered under keys for lookups and are also used directly by
            // the bindings below.
            Resources = new ResourceDictionary
            {
                { "ImageSourceConverter", imageSourceConverter },
                { "InverseBooleanConverter", inverseBooleanConverter }
            };

			this.BackgroundColor = (Color)Application.Current.Resources["BrandBlack"];

			Title = "Repost Campaign";

            // Campaign artwork
            var targetImage = new CircleImage
            {
                BorderColor = ResourceColor("BrandColor"),
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0, 12, 0, 12),
                HeightRequest = 126,
                WidthRequest = 126,
                HorizontalOptions = LayoutOptions.Center
            };
            // The image URL is turned into an image source by the converter before CircleImage
            // displays it.
            targetImage.SetBinding(Image.SourceProperty, new Binding("RepostCampaign.TargetImageUrlFull", converter: imageSourceConverter));

            var imageGrid = new Grid
            {
                HeightRequest = 150,
                BackgroundColor = Color.Black,
                Padding = new Thickness(0)
            };
            // The row numbers set on children here and below place them in mainGrid's rows 0 to 2;
            // the overlay covers all four rows.
            Grid.SetRow(imageGrid, 0);
            imageGrid.Children.Add(targetImage);

            // Track name, genre and payment
            var targetNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                TextColor = ResourceColor("InverseTextColor"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 30
            };
            targetNameLabel.SetBinding(Label.TextProperty, "RepostCampaign.TargetName");

            var targetGenreLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 6),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ResourceColor("BrandBone"),
                FontSize = 16
            };
            targetGenreLabel.SetBinding(Label.TextProperty, "RepostCampaign.TargetGenre");

            var paymentLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ResourceColor("BrandBone"),
                FontSize = 16
            };
            paymentLabel.SetBinding(Label.TextProperty, "PaymentText");

            var headerStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.Black
            };
            Grid.SetRow(headerStack, 1);
            headerStack.Children.Add(targetNameLabel);
            headerStack.Children.Add(targetGenreLabel);
            headerStack.Children.Add(paymentLabel);

            // Follow submitter
            var followSubmitterRow = CreateSwitchRow("FollowSubmitter", "FollowText");
            // followSubmitterRow shows when HasFollowed is false, and haveFollowedRow (below)
            // shows when it is true, so exactly one of the two is visible.
            followSubmitterRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasFollowed", converter: inverseBooleanConverter));
            followSubmitterRow.Margin = new Thickness(12);

            var haveFollowedLabel = CreateBoneLabel("HaveFollowedText");
            haveFollowedLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            haveFollowedLabel.HorizontalTextAlignment = TextAlignment.Center;

            var haveFollowedRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(12)
            };
            haveFollowedRow.SetBinding(VisualElement.IsVisibleProperty, "HasFollowed");
            haveFollowedRow.Children.Add(haveFollowedLabel);

            // Follow artist
            var followArtistRow = CreateSwitchRow("FollowArtist", "FollowArtistText");
            followArtistRow.Margin = new Thickness(12);
            // The artist row is visible only when ShowFollowArtist is true.
            followArtistRow.SetBinding(VisualElement.IsVisibleProperty, "ShowFollowArtist");

            // Sponsored follow
            var sponsoredLabel = new Label
            {
                Text = "SPONSORED",
                TextColor = ResourceColor("BrandLighterGrey"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 14
            };

            var sponsoredCreditsLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ResourceColor("BrandColor"),
                FontSize = 14
            };
            sponsoredCreditsLabel.SetBinding(Label.TextProperty, "SponsoredFollowCredits");

            var sponsoredHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            sponsoredHeader.Children.Add(sponsoredLabel);
            sponsoredHeader.Children.Add(sponsoredCreditsLabel);

            var sponsoredStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(12, 0)
            };
            // The whole sponsored block, with separators above and below, shows only when
            // ShowSponsoredFollow is true.
            sponsoredStack.SetBinding(VisualElement.IsVisibleProperty, "ShowSponsoredFollow");
            sponsoredStack.Children.Add(CreateSeparator());
            sponsoredStack.Children.Add(sponsoredHeader);
            sponsoredStack.Children.Add(CreateSwitchRow("FollowSponsored", "SponsoredFollowText"));
            sponsoredStack.Children.Add(CreateSeparator());

            // Like
            var likeRow = CreateSwitchRow("TrackLike", "LikeText");
            likeRow.Margin = new Thickness(12);

            // Comment
            var commentPlusEarnLabel = CreateBoneLabel("CommentPlusEarnText");
            // The earn text shows when IsCommentPlusEligible is true, and the plain "Optional
            // Comment" label shows when it is false, so only one of them appears.
            commentPlusEarnLabel.SetBinding(VisualElement.IsVisibleProperty, "IsCommentPlusEligible");
            commentPlusEarnLabel.FontSize = 14;

            var optionalCommentLabel = new Label
            {
                Text = "Optional Comment (on SoundCloud)",
                TextColor = ResourceColor("BrandBone"),
                FontSize = 12
            };
            optionalCommentLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCommentPlusEligible", converter: inverseBooleanConverter));

            var commentEntry = new Entry
            {
                TextColor = ResourceColor("BrandBone"),
                BackgroundColor = ResourceColor("BrandBlack"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12,
                HeightRequest = 50
            };
            // Entry.Text binds two-way by default, so typing updates TrackComment.
            commentEntry.SetBinding(Entry.TextProperty, "TrackComment");

            // Repost
            var repostButton = new Button { Margin = new Thickness(0, 24, 0, 0) };
            repostButton.SetDynamicResource(VisualElement.StyleProperty, "PrimaryActionButtonStyle");
            repostButton.VerticalOptions = LayoutOptions.End;
            repostButton.SetBinding(Button.TextProperty, "AcceptText");
            // The button's enabled state follows the bound RepostCommand's CanExecute.
            repostButton.SetBinding(Button.CommandProperty, "RepostCommand");

            var paymentFeeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ResourceColor("BrandBone"),
                FontSize = 12
            };
            paymentFeeLabel.SetBinding(Label.TextProperty, "PaymentFeeText");
            // The fee note appears only when IsPaymentFee is true.
            paymentFeeLabel.SetBinding(VisualElement.IsVisibleProperty, "IsPaymentFee");

            var optionsStack = new StackLayout
            {
                Margin = new Thickness(6, 12, 12, 20),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(optionsStack, 2);
            optionsStack.Children.Add(followSubmitterRow);
            optionsStack.Children.Add(haveFollowedRow);
            optionsStack.Children.Add(followArtistRow);
            optionsStack.Children.Add(sponsoredStack);
            optionsStack.Children.Add(likeRow);
            optionsStack.Children.Add(commentPlusEarnLabel);
            optionsStack.Children.Add(optionalCommentLabel);
            optionsStack.Children.Add(commentEntry);
            optionsStack.Children.Add(CreateCommentHintLabel("Please comment positively and constructively"));
            optionsStack.Children.Add(CreateCommentHintLabel("What did you like about the track?"));
            optionsStack.Children.Add(CreateCommentHintLabel("Abuse will result in bans"));
            optionsStack.Children.Add(repostButton);
            optionsStack.Children.Add(paymentFeeLabel);

            // Busy overlay
            var loadingControl = new LoadingControl
            {
                Color = ResourceColor("BrandColor"),
                IsRunning = true,
                BackgroundColor = new Color(0, 0, 0, 0.4),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(loadingControl, 0);
            // Spanning rows 0 to 3, and being added to the grid last, keeps the overlay drawn over
            // every other row.
            Grid.SetRowSpan(loadingControl, 4);
            loadingControl.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            // This stores the overlay in the LoadingControl member, and the StyleId is set to that
            // member's name.
            LoadingControl = loadingControl;
			LoadingControl.StyleId = nameof(LoadingControl);

            var mainGrid = new Grid { BackgroundColor = Color.Black };
            // Four auto-height rows: row 0 artwork, row 1 header, row 2 options. Row 3 holds
            // nothing but the overlay's span.
            for (var row = 0; row < 4; row++)
            {
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            mainGrid.Children.Add(imageGrid);
            mainGrid.Children.Add(headerStack);
            mainGrid.Children.Add(optionsStack);
            mainGrid.Children.Add(loadingControl);

            // The ScrollView lets the auto-sized grid grow taller than the screen and scroll.
            Content = new ScrollView { Content = mainGrid };
        }
    }
}
