/*
 * Builds a list row for one of the member's campaigns in code: a 100 by 100 cover image on the
 * left and, to its right, a column of four bound labels above a Manage button. Every binding path
 * is relative to the cell's BindingContext, which must expose a RepostCampaign and a CanManage
 * flag. A tap on the button raises OnSubmit with the cell itself as sender, so the page can read
 * that cell's BindingContext to find the campaign.
 */
using System;

using Xamarin.Forms;

using FFImageLoading.Forms;

using ValnoTro.Core.Forms.Converters;

namespace ValnoTro.Core.Forms.Views
{
    /// <summary>
    /// One of the member's own campaigns: its cover, name, state, budget left and age, and a button
    /// that raises <see cref="OnSubmit"/>
    /// </summary>
    public class CampaignListViewCell : ViewCell
    {
        public event EventHandler OnSubmit;

        public CampaignListViewCell()
        {
            var image = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                WidthRequest = 100,
                HeightRequest = 100,
                LoadingPlaceholder = "motif_black_500x500.png",
                ErrorPlaceholder = "motif_black_500x500.png"
            };
            // The same placeholder is used while loading and when the URL fails, so the row shows
            // an image in both cases.
            image.SetBinding(CachedImage.SourceProperty, "RepostCampaign.TargetImageUrlFull");

            var details = new StackLayout { Spacing = 2, HorizontalOptions = LayoutOptions.FillAndExpand };
            details.Children.Add(CreateLabel(new Binding("RepostCampaign.TargetName"), 16, "BrandLighterGrey"));
            details.Children.Add(CreateLabel(new Binding("RepostCampaign.RepostCampaignState.text"), 14, "BrandLightGrey"));
            // stringFormat fills {0}, so a StandardCreditSpendLeft of 40 shows as "40 credits
            // left".
            details.Children.Add(CreateLabel(new Binding("RepostCampaign.StandardCreditSpendLeft", stringFormat: "{0} credits left"), 14, "BrandLightGrey"));
            details.Children.Add(CreateLabel(new Binding("RepostCampaign.Created", converter: new DateTimeStringConverter()), 14, "BrandLightGrey"));

            var submitButton = new Button { Text = "Manage", FontSize = 14, VerticalOptions = LayoutOptions.End };
            submitButton.SetDynamicResource(VisualElement.StyleProperty, "PrimaryActionButtonStyle");
            // When CanManage is false the button is hidden rather than disabled, so the row offers
            // no Manage action.
            submitButton.SetBinding(VisualElement.IsVisibleProperty, "CanManage");
            submitButton.Clicked += (sender, e) => OnSubmit?.Invoke(this, EventArgs.Empty);
            details.Children.Add(submitButton);

            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(12, 10, 12, 10) };
            row.Children.Add(image);
            row.Children.Add(details);

            View = row;
        }

        private static Label CreateLabel(Binding textBinding, double fontSize, string colorKey)
        {
            var label = new Label { FontSize = fontSize };
            label.SetBinding(Label.TextProperty, textBinding);
            // A dynamic resource rather than a fixed colour, so the label follows any later change
            // to the value under that key.
            label.SetDynamicResource(Label.TextColorProperty, colorKey);
            return label;
        }
    }
}
