using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Extended;

using Plugin.Badge.Abstractions;
using ValnoTro.Core.Forms.Converters;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Forms.Views;
using ValnoTro.Core.Standard.Controls;
using ValnoTro.Core.Standard.ViewModels;

namespace ValnoTro.Core.Forms.Pages
{
	public partial class RepostRequestsPage : BaseContentPage<RepostRequestsViewModel>
	{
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

			Content = layoutGrid;
		}

		private static T GetAppResource<T>(string key)
		{
			return (T)Application.Current.Resources[key];
		}
	}
}
