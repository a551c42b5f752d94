/*
 * Carousel tutorial whose button advances one page per click and closes the modal after the last
 * page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TutorialPage : Base.BaseCarouselPage<Standard.ViewModels.TutorialViewModel>
    {
        public TutorialPage() : base()
        {
            InitializeComponent ();
        }

        async private void Button_OnClicked(object sender, System.EventArgs e)
        {
            var numOfPages = Children.Count;
            // With fewer than two pages, clicks are ignored, so the modal is never popped from
            // here.
            if (numOfPages < 2)
            {
                return;
            }
            var currentPageIndex = Children.IndexOf(CurrentPage);
            currentPageIndex++;
            // With three pages, clicking on index 2 yields 3, past the end, so the modal is
            // dismissed.
            if (currentPageIndex >= numOfPages)
            {
                await Navigation.PopModalAsync();
            }
            else
            {
                CurrentPage = Children[currentPageIndex];
            }
        }
    }
}
