/*
 * Builds the profile tab, whose repost list uses item cells made in code by the nested
 * RepostItemTemplate. The page either receives its ProfileViewModel directly or loads one through
 * the MvvmCross view-model loader from a ProfileNavObject serialized to JSON. Each time it
 * appears, it shows the loading overlay and asks the view model to load the user, hiding the
 * overlay in the callback. The template is given the list view and the page as parentValues. It
 * searches them, in that order, for named elements and resources, then falls back to application
 * resources. Cell commands bind through the list view's BindingContext and receive the row item as
 * parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MvvmCross.Forms.Presenters.Attributes;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;
using FFImageLoading.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using MvvmCross.Forms.Views;
using ValnoTro.Core.Forms.Views;
using ValnoTro.Core.Standard.Controls;
using ValnoTro.Core.Standard.Services;
using Xamarin.Forms.Extended;
using Humanizer;
using ValnoTro.Core.Standard.Extensions;
using ZendaVia.Web.Api.Models;
using Plugin.Badge.Abstractions;
using ValnoTro.Core.Standard;
using System.Threading;
using System.Collections.Generic;
using MvvmCross;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.Models.NavigationObjects;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab)]
    public partial class ProfilePage : BaseContentPage<ProfileViewModel>
    {
		#region Properties

		#endregion
		#region Constructor

        public ProfilePage() : base()
        {
             InitializeComponent();

			SetToolbarItemColor();
            // DataTemplate calls LoadDataTemplate once for each cell it creates. parentValues must
            // be set here, before any cell is built, and its order (list view first, then page) is
            // the order in which FindReference and FindResource search.
            RepostListView.ItemTemplate = new DataTemplate(new RepostItemTemplate { parentValues = new object[] { RepostListView, this } }.LoadDataTemplate);
        }

        public ProfilePage(ProfileViewModel viewmodel)
            : this()
        {
            // Chaining to this() means InitializeComponent and the item template are in place
            // before the view model is assigned.
            this.ViewModel = viewmodel;
        }

        public ProfilePage(ProfileNavObject navObject)
            : this()
        {
            // The key is "ProfileNavObject", and the view model must read its parameter under that
            // same key.
            var parameters = new Dictionary<string, string>
            {
                { nameof(ProfileNavObject), JsonConvert.SerializeObject(navObject) }
            };

            // The view model is created through the loader, not through navigation, so a page
            // constructed directly still gets an initialized view model. No saved state is passed.
            ViewModel = (ProfileViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(
                new MvxViewModelRequest(typeof(ProfileViewModel), new MvxBundle(parameters), null), null);
        }

		#endregion

		#region Overrides

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The overlay is hidden only inside the callback passed as LoadUser's first argument;
			// the second argument is null.
			LoadingControl.Show();
			this.ViewModel.LoadUser(res=> {
				LoadingControl.Hide();
			}, null);
		}

		protected override async void OnNotify(object sender, string key, object[] parentValues)
		{
			if(parentValues == null)
			{
				return;
			}
		}

		#endregion

        private void SetToolbarItemColor()
        {
            // Sets the navigation bar icon color for this page while it is hosted in a
            // NavigationPage.
            NavigationPage.SetIconColor(this, Color.White);
        }

        private sealed partial class RepostItemTemplate
        {
            /// <summary>
            /// Builds one cell as this tree: cellStack holds paddedStack and a separator.
            /// paddedStack holds repostListItem, which holds rowStack and actionsStack. rowStack
            /// holds imageGrid (artwork with playback controls over it) and infoStack (the detail
            /// labels). actionsStack holds the upgrade and remove buttons. Every binding path
            /// without an explicit source is resolved against the row item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The list view is found by name so that command bindings can use its
                // BindingContext, the page's view model, rather than the row item. If no name
                // scope has it, this is null and those bindings have no source.
                var repostListView = FindReference("RepostListView");

                var repostListItem = new StackLayout
                {
                    StyleId = "RepostListItem",
                    Margin = new Thickness(0),
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var targetImage = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    LoadingPlaceholder = "motif_black_500x500.png",
                    ErrorPlaceholder = "motif_black_500x500.png"
                };
                targetImage.SetBinding(CachedImage.SourceProperty, "RepostRequest.TargetImageUrlFull");
                // The image and the playback stack share row 0 and column 0 of imageGrid, so the
                // controls are drawn over the artwork.
                Grid.SetRow(targetImage, 0);
                Grid.SetColumn(targetImage, 0);

                var loadingLabel = new Label
                {
                    Text = "\uF110",
                    TextColor = Color.White,
                    FontSize = 30
                };
                loadingLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");

                var playbackControls = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(12, 0, 12, 0)
                };
                // The whole playback stack is hidden unless CanPlay is true. Inside it, IsStopped,
                // IsPlaying and IsLoading decide which glyph shows.
                playbackControls.SetBinding(VisualElement.IsVisibleProperty, "CanPlay");
                Grid.SetRow(playbackControls, 0);
                Grid.SetColumn(playbackControls, 0);
                // The play glyph shows when IsStopped and runs PlayCommand; the pause glyph shows
                // when IsPlaying and runs PauseCommand. Both commands come from the list view's
                // view model and receive the row item.
                playbackControls.Children.Add(CreatePlaybackLabel("\uF04B", "IsStopped", "BindingContext.PlayCommand", repostListView, repostListItem));
                playbackControls.Children.Add(CreatePlaybackLabel("\uF04C", "IsPlaying", "BindingContext.PauseCommand", repostListView, repostListItem));
                playbackControls.Children.Add(loadingLabel);

                // A fixed 100 by 100 grid with one auto row and one auto column hosts both
                // overlaid children.
                var imageGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 100,
                    HeightRequest = 100,
                    Margin = new Thickness(0, 3, 0, 3)
                };
                imageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                imageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                imageGrid.Children.Add(targetImage);
                imageGrid.Children.Add(playbackControls);

                var expiryLabel = new Label
                {
                    FontSize = 14,
                    TextColor = (Color)FindResource("BrandLightGrey"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };
                // A converter that is not found leaves the cast value null, and the binding then
                // runs without a converter.
                expiryLabel.SetBinding(Label.TextProperty, new Binding("RepostRequest.RepostExpiryTime", converter: (IValueConverter)FindResource("DateTimeStringConverter")));
                // The expiry line shows only on the user's own profile, as the actions stack does.
                expiryLabel.SetBinding(VisualElement.IsVisibleProperty, "IsOwnProfile");

                var detailsStack = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Orientation = StackOrientation.Vertical
                };
                detailsStack.Children.Add(CreateDetailLabel("RepostRequest.Submitter.Name", 18));
                detailsStack.Children.Add(CreateDetailLabel("RepostRequest.TargetName", 16));
                detailsStack.Children.Add(expiryLabel);
                detailsStack.Children.Add(CreateDetailLabel("RepostRequest.TargetGenre", 16));

                var infoStack = new StackLayout
                {
                    Padding = new Thickness(12, 0, 0, 0),
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                infoStack.Children.Add(detailsStack);

                var rowStack = new StackLayout
                {
                    Margin = new Thickness(0, 1, 0, 0),
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(6),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                rowStack.Children.Add(imageGrid);
                rowStack.Children.Add(infoStack);

                var upgradeButton = CreateActionButton("Monitor Reposts with Artist Plan", "IsFree", repostListView, repostListItem);
                // The upgrade button is visible only when IsFree, and its IsEnabled is set to
                // false after creation.
                upgradeButton.IsEnabled = false;
                var removeButton = CreateActionButton("Remove", "CanRemove", repostListView, repostListItem);

                var actionsStack = new StackLayout
                {
                    Margin = new Thickness(0),
                    Spacing = 0
                };
                // Upgrade and remove actions show only on the user's own profile.
                actionsStack.SetBinding(VisualElement.IsVisibleProperty, "IsOwnProfile");
                actionsStack.Children.Add(upgradeButton);
                actionsStack.Children.Add(removeButton);

                repostListItem.Children.Add(rowStack);
                repostListItem.Children.Add(actionsStack);

                var paddedStack = new StackLayout
                {
                    Padding = new Thickness(12, 0, 12, 0)
                };
                paddedStack.Children.Add(repostListItem);

                var separator = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(20, 0, 20, 0),
                    HeightRequest = 1,
                    BackgroundColor = (Color)FindResource("BrandBlackOff")
                };

                var cellStack = new StackLayout
                {
                    Spacing = 0,
                    Margin = new Thickness(0, 12, 0, 0)
                };
                cellStack.Children.Add(paddedStack);
                cellStack.Children.Add(separator);

                return new ViewCell { View = cellStack };
            }

            /// <summary>
            /// Makes a tappable glyph label with a centered grey shadow. Its visibility follows
            /// visibilityPath on the row item, and its tap runs the command at commandPath on the
            /// list view with the row item as parameter.
            /// </summary>
            private Label CreatePlaybackLabel(string icon, string visibilityPath, string commandPath, object repostListView, View repostListItem)
            {
                var label = new Label
                {
                    Text = icon,
                    TextColor = Color.White,
                    FontSize = 30
                };
                label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);

                var tapGesture = new TapGestureRecognizer();
                // Because source is the list view, the path "BindingContext.X" is read from the
                // list view, that is, from the page's view model.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: repostListView));
                // repostListItem inherits the ViewCell's BindingContext, so this passes the row
                // item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: repostListItem));
                label.GestureRecognizers.Add(tapGesture);

                label.Effects.Add(new ShadowEffect
                {
                    Radius = 15f,
                    DistanceX = 0f,
                    DistanceY = 0f,
                    Color = Color.Gray
                });
                return label;
            }

            /// <summary>
            /// Makes a detail line whose text is bound to textPath on the row item and whose color
            /// comes from "BrandLighterGrey".
            /// </summary>
            private Label CreateDetailLabel(string textPath, double fontSize)
            {
                var label = new Label
                {
                    FontSize = fontSize,
                    TextColor = (Color)FindResource("BrandLighterGrey"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                label.SetBinding(Label.TextProperty, textPath);
                return label;
            }

            /// <summary>
            /// Every button made here is bound to RemoveCommand on the list view's view model, with
            /// the row item as parameter. Only the text and the visibility path differ.
            /// </summary>
            private Button CreateActionButton(string text, string visibilityPath, object repostListView, View repostListItem)
            {
                var button = new Button
                {
                    BorderRadius = 5,
                    FontSize = 20,
                    Scale = 0.7,
                    VerticalOptions = LayoutOptions.End,
                    Text = text
                };
                button.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
                // A dynamic resource, unlike a one-time lookup, lets the button pick up later
                // changes to "PrimaryActionButtonStyle".
                button.SetDynamicResource(VisualElement.StyleProperty, "PrimaryActionButtonStyle");
                button.SetBinding(Button.CommandProperty, new Binding("BindingContext.RemoveCommand", source: repostListView));
                button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: repostListItem));
                return button;
            }

            /// <summary>
            /// Walks parentValues in order, skips anything that is not a BindableObject, and asks
            /// each one's name scope for the name. The first match wins, and null means no match.
            /// Elements with no name scope yield null from GetNameScope, which the null-conditional
            /// handles.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var value in parentValues)
                {
                    var bindable = value as BindableObject;
                    if (bindable == null)
                    {
                        continue;
                    }

                    var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(bindable);
                    var found = nameScope?.FindByName(name);
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }

            /// <summary>
            /// Looks the key up in each VisualElement's own Resources in parentValues order, then
            /// in the application's resources. Returns null when none has it, and callers that
            /// unbox to Color then throw.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var value in parentValues)
                {
                    var provider = value as VisualElement;
                    if (provider != null && provider.Resources.TryGetValue(key, out var resource))
                    {
                        return resource;
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationResource))
                {
                    return applicationResource;
                }
                return null;
            }
        }

        private sealed partial class RepostItemTemplate
        {
            /// <summary>
            /// Set through the object initializer in the page constructor. LoadDataTemplate
            /// enumerates it through both lookups, so it must not be null when a cell is built.
            /// </summary>
            internal object[] parentValues;
        }
    }
}
