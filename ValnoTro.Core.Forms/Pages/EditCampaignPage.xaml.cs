/*
 * Builds the campaign edit screen in code: a header with the target's image, name and budget
 * texts, then a CommentPlus switch, a genre picker, three switch-and-slider rules and an update
 * button bound to EditCampaignCommand. All of it sits inside a ScrollView with a busy overlay. It
 * listens for CloseEditCampaign only while shown and then pops its modal. When built with a nav
 * object, it hands that object to the view model as JSON under EditCampaignNavObject.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using MvvmCross;
using MvvmCross.Forms.Views;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using ImageCircle.Forms.Plugin.Abstractions;
using ValnoTro.Core.Forms.Converters;
using ValnoTro.Core.Standard.Controls;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using MvvmCross.Forms.Presenters.Attributes;

namespace ValnoTro.Core.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxContentPagePresentation(WrapInNavigationPage = false)] 
    public partial class EditCampaignPage : BaseContentPage<EditCampaignViewModel>
    {
        public EditCampaignPage()
        {
            InitializeComponent();
            Title = "Edit Campaign";
        }

        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<EditCampaignViewModel>(this, "CloseEditCampaign", CloseEditCampaignCallback);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<EditCampaignViewModel>(this, "CloseEditCampaign");
            base.OnDisappearing();
        }


        public EditCampaignPage(EditCampaignNavObject navObject)
            : this()
        {
            var navParams = new Dictionary<string, string>
            {
                { "EditCampaignNavObject", JsonConvert.SerializeObject(navObject) }
            };

            ViewModel =
                (EditCampaignViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(
                    new MvxViewModelRequest(typeof(EditCampaignViewModel), new MvxBundle(navParams), null), null, null);
        }

        async void CloseEditCampaignCallback(EditCampaignViewModel obj)
        {
            await Navigation.PopModalAsync();
        }

        private static Color GetResourceColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Returns a new BoxView on each call because one view can sit in only one parent, and the
        /// body uses two separators.
        /// </summary>
        private static BoxView CreateSeparator()
        {
            return new BoxView
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 1,
                WidthRequest = 200,
                Margin = new Thickness(0, 12, 0, 12),
                Color = Color.FromHex("#5B5D68")
            };
        }

        /// <summary>
        /// Each rule's switch is enabled by AllowCustom, and its slider by that switch's own flag.
        /// The upgrade hint shows only when AllowCustom is false, via the inverse converter.
        /// Sliders keep Value between Minimum and Maximum, so a MaxDayReposts of 25 shows at the
        /// fixed maximum of 20.
        /// </summary>
        private void InitializeComponent()
        {
            var imageSourceConverter = new UrlToUriImageSourceConverter();
            var inverseBooleanConverter = new InverseBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("ImageSourceConverter", imageSourceConverter);
            Resources.Add("InverseBooleanConverter", inverseBooleanConverter);

            BackgroundColor = GetResourceColor("BrandBlack");
            Title = "Edit Campaign";

            var rootGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Header
            var headerGrid = new Grid
            {
                BackgroundColor = GetResourceColor("BrandBlack"),
                MinimumHeightRequest = 180,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(headerGrid, 0);

            var imageGrid = new Grid
            {
                BackgroundColor = Color.Black,
                HeightRequest = 150,
                Padding = new Thickness(0)
            };
            Grid.SetRow(imageGrid, 0);

            var targetImage = new CircleImage
            {
                BorderColor = GetResourceColor("BrandColor"),
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0, 12, 0, 12),
                HeightRequest = 126,
                WidthRequest = 126,
                HorizontalOptions = LayoutOptions.Center
            };
            targetImage.SetBinding(Image.SourceProperty, new Binding("RepostCampaign.TargetImageUrlFull", converter: imageSourceConverter));
            imageGrid.Children.Add(targetImage);
            headerGrid.Children.Add(imageGrid);

            var headerStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(headerStack, 1);

            var targetNameLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 6),
                HorizontalOptions = LayoutOptions.Center,
                TextColor = GetResourceColor("InverseTextColor"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 30
            };
            targetNameLabel.SetBinding(Label.TextProperty, "RepostCampaign.TargetName");
            headerStack.Children.Add(targetNameLabel);

            var budgetLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 6),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = GetResourceColor("BrandBone"),
                FontSize = 18
            };
            budgetLabel.SetBinding(Label.TextProperty, "BudgetText");
            headerStack.Children.Add(budgetLabel);

            var budgetRemainingLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 6),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = GetResourceColor("BrandBone"),
                FontSize = 18
            };
            budgetRemainingLabel.SetBinding(Label.TextProperty, "BudgetRemainingText");
            headerStack.Children.Add(budgetRemainingLabel);

            headerGrid.Children.Add(headerStack);
            rootGrid.Children.Add(headerGrid);

            // Body
            var bodyStack = new StackLayout
            {
                Margin = new Thickness(12),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(bodyStack, 1);

            bodyStack.Children.Add(CreateSeparator());

            bodyStack.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Text = "Enable CommentPlus [NEW]",
                TextColor = GetResourceColor("BrandBone"),
                FontSize = 20
            });

            var commentPlusStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(12)
            };
            var commentPlusSwitch = new CustomSwitch();
            commentPlusSwitch.SetBinding(Switch.IsToggledProperty, "UseCommentPlus");
            commentPlusStack.Children.Add(commentPlusSwitch);
            commentPlusStack.Children.Add(new Label
            {
                Text = "Use budget to incentivise useful comments",
                TextColor = GetResourceColor("BrandBone"),
                FontSize = 16
            });
            bodyStack.Children.Add(commentPlusStack);

            bodyStack.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 10),
                Text = "(2 credits per comment)",
                TextColor = GetResourceColor("BrandBone"),
                FontSize = 12
            });

            bodyStack.Children.Add(CreateSeparator());

            bodyStack.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Text = "Custom Campaign Rules",
                TextColor = GetResourceColor("BrandBone"),
                FontSize = 20
            });

            bodyStack.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 10),
                Text = "[Artist + Network Plans]",
                TextColor = GetResourceColor("BrandBone"),
                FontSize = 12
            });

            var upgradeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 10),
                Text = "Enable custom campaigns by getting an Artist Plan",
                TextColor = GetResourceColor("BrandLightOrange"),
                FontSize = 16
            };
            upgradeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AllowCustom", converter: inverseBooleanConverter));
            bodyStack.Children.Add(upgradeLabel);

            GenrePicker = new Picker
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            GenrePicker.SetBinding(Picker.ItemsSourceProperty, "GenreOptions");
            GenrePicker.SetBinding(Picker.SelectedItemProperty, "SelectedGenreOption");
            GenrePicker.TextColor = GetResourceColor("BrandLighterGrey");
            GenrePicker.BackgroundColor = GetResourceColor("BrandBlack");
            GenrePicker.SetBinding(VisualElement.IsEnabledProperty, "AllowCustom");
            bodyStack.Children.Add(GenrePicker);

            // Max followers
            var maxFollowersStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(12)
            };
            var maxFollowersSwitch = new CustomSwitch();
            maxFollowersSwitch.SetBinding(Switch.IsToggledProperty, "UseMaxFollowers");
            maxFollowersSwitch.SetBinding(VisualElement.IsEnabledProperty, "AllowCustom");
            maxFollowersStack.Children.Add(maxFollowersSwitch);
            var maxFollowersLabel = new Label
            {
                TextColor = GetResourceColor("BrandBone"),
                FontSize = 16
            };
            maxFollowersLabel.SetBinding(Label.TextProperty, "MaxFollowersText");
            maxFollowersStack.Children.Add(maxFollowersLabel);
            bodyStack.Children.Add(maxFollowersStack);

            MaxFollowersSlider = new Slider
            {
                Margin = new Thickness(0, 0, 0, 12),
                Maximum = 100000
            };
            MaxFollowersSlider.SetBinding(Slider.MinimumProperty, "MinFollowerRule");
            MaxFollowersSlider.SetBinding(Slider.ValueProperty, "MaxFollowers");
            MaxFollowersSlider.SetBinding(VisualElement.IsEnabledProperty, "UseMaxFollowers");
            MaxFollowersSlider.ThumbColor = GetResourceColor("BrandColor");
            bodyStack.Children.Add(MaxFollowersSlider);

            // Max day reposts
            var maxDayRepostsStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(12)
            };
            var maxDayRepostsSwitch = new CustomSwitch();
            maxDayRepostsSwitch.SetBinding(Switch.IsToggledProperty, "UseMaxDayReposts");
            maxDayRepostsSwitch.SetBinding(VisualElement.IsEnabledProperty, "AllowCustom");
            maxDayRepostsStack.Children.Add(maxDayRepostsSwitch);
            var maxDayRepostsLabel = new Label
            {
                TextColor = GetResourceColor("BrandBone"),
                FontSize = 16
            };
            maxDayRepostsLabel.SetBinding(Label.TextProperty, "MaxDayRepostsText");
            maxDayRepostsStack.Children.Add(maxDayRepostsLabel);
            bodyStack.Children.Add(maxDayRepostsStack);

            MaxDayRepostsSlider = new Slider
            {
                Margin = new Thickness(0, 0, 0, 12),
                Maximum = 20
            };
            MaxDayRepostsSlider.SetBinding(Slider.MinimumProperty, "MinRepostRule");
            MaxDayRepostsSlider.SetBinding(Slider.ValueProperty, "MaxDayReposts");
            MaxDayRepostsSlider.SetBinding(VisualElement.IsEnabledProperty, "UseMaxDayReposts");
            MaxDayRepostsSlider.ThumbColor = GetResourceColor("BrandColor");
            bodyStack.Children.Add(MaxDayRepostsSlider);

            // Max day average reposts
            var maxDayAvgRepostsStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(12)
            };
            var maxDayAvgRepostsSwitch = new CustomSwitch();
            maxDayAvgRepostsSwitch.SetBinding(Switch.IsToggledProperty, "UseMaxDayAvgReposts");
            maxDayAvgRepostsSwitch.SetBinding(VisualElement.IsEnabledProperty, "AllowCustom");
            maxDayAvgRepostsStack.Children.Add(maxDayAvgRepostsSwitch);
            var maxDayAvgRepostsLabel = new Label
            {
                TextColor = GetResourceColor("BrandBone"),
                FontSize = 16
            };
            maxDayAvgRepostsLabel.SetBinding(Label.TextProperty, "MaxDayAvgRepostsText");
            maxDayAvgRepostsStack.Children.Add(maxDayAvgRepostsLabel);
            bodyStack.Children.Add(maxDayAvgRepostsStack);

            MaxDayAvgRepostsSlider = new Slider
            {
                Margin = new Thickness(0, 0, 0, 12),
                Maximum = 20
            };
            MaxDayAvgRepostsSlider.SetBinding(Slider.MinimumProperty, "MinDayAvgRepostsRule");
            MaxDayAvgRepostsSlider.SetBinding(Slider.ValueProperty, "MaxDayAvgReposts");
            MaxDayAvgRepostsSlider.SetBinding(VisualElement.IsEnabledProperty, "UseMaxDayAvgReposts");
            MaxDayAvgRepostsSlider.ThumbColor = GetResourceColor("BrandColor");
            bodyStack.Children.Add(MaxDayAvgRepostsSlider);

            var updateButton = new Button
            {
                Margin = new Thickness(0, 12, 0, 20)
            };
            updateButton.SetDynamicResource(VisualElement.StyleProperty, "PrimaryActionButtonStyle");
            updateButton.VerticalOptions = LayoutOptions.End;
            updateButton.Text = "Update Campaign";
            updateButton.SetBinding(Button.CommandProperty, "EditCampaignCommand");
            bodyStack.Children.Add(updateButton);

            rootGrid.Children.Add(bodyStack);

            // Loading overlay
            LoadingControl = new LoadingControl();
            Grid.SetRow(LoadingControl, 0);
            Grid.SetRowSpan(LoadingControl, 2);
            LoadingControl.Color = GetResourceColor("BrandColor");
            LoadingControl.IsRunning = true;
            LoadingControl.BackgroundColor = new Color(0, 0, 0, 0.4);
            LoadingControl.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            LoadingControl.VerticalOptions = LayoutOptions.FillAndExpand;
            LoadingControl.HorizontalOptions = LayoutOptions.FillAndExpand;
            rootGrid.Children.Add(LoadingControl);

            Content = new ScrollView
            {
                Content = rootGrid
            };
        }

        Picker GenrePicker;
        Slider MaxFollowersSlider;
        Slider MaxDayRepostsSlider;
        Slider MaxDayAvgRepostsSlider;
        LoadingControl LoadingControl;
    }
}
