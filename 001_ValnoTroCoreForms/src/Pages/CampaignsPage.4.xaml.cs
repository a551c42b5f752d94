using FFImageLoading.Forms;
using MvvmCross.Forms.Presenters.Attributes;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Controls;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class CampaignsPage : BaseContentPage<CampaignsViewModel>
    {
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
                thumbnail.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                thumbnail.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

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
                playerControls.SetBinding(VisualElement.IsVisibleProperty, "CanPlay");
                Grid.SetRow(playerControls, 0);
                Grid.SetColumn(playerControls, 0);

                var playLabel = new Label { Text = "\uF04B", TextColor = Color.White, FontSize = 30 };
                playLabel.SetBinding(VisualElement.IsVisibleProperty, "IsStopped");
                playLabel.GestureRecognizers.Add(CreateItemTap("PlayCommand", campaignListItem));
                playLabel.Effects.Add(CreateShadow());
                playerControls.Children.Add(playLabel);

                var pauseLabel = new Label { Text = "\uF04C", TextColor = Color.White, FontSize = 30 };
                pauseLabel.SetBinding(VisualElement.IsVisibleProperty, "IsPlaying");
                pauseLabel.GestureRecognizers.Add(CreateItemTap("PauseCommand", campaignListItem));
                pauseLabel.Effects.Add(CreateShadow());
                playerControls.Children.Add(pauseLabel);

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

        TapGestureRecognizer CreateItemTap(string commandName, Grid campaignListItem)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + commandName, source: CampaignListView));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: campaignListItem));
            return tap;
        }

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

        Color ResourceColor(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Color)value;
            }

            return (Color)Application.Current.Resources[key];
        }
    }
}
