/*
 * Sends a rating from 1 to 10 for the repost request handed in by navigation, then asks the page
 * to close through MessagingCenter. InitFromBundle must have set RepostRequest before RateCommand
 * runs, because the command reads RepostRequest.Id.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.RepostRequests;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>Rates the track or playlist of a repost just made; the page itself sends a skip.</summary>
    public class RateRepostViewModel : BaseViewModel
    {
        public RateRepostViewModel(IRepostRequestDataSource repostRequests)
        {
            // The page's buttons hand the rating as the text "1" to "10".
            RateCommand = new MvxAsyncCommand<string>(async rating =>
            {
                // int.Parse throws on text that is not a number. The close message is sent only on
                // success, so a failed rating leaves the page open.
                if (await RunApiAsync(() => repostRequests.RateRepost(RepostRequest.Id, new RepostRating { Rating = int.Parse(rating) })))
                {
                    MessagingCenter.Send(this, "CloseRateRepost");
                }
            });
        }

        public RepostRequest RepostRequest { get; private set; }

        public IMvxAsyncCommand RateCommand { get; }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            if (parameters.Data.TryGetValue(nameof(RateRepostNavObject), out var json))
            {
                // A missing key or a null object leaves RepostRequest null, and RateCommand reads
                // its Id.
                RepostRequest = JsonConvert.DeserializeObject<RateRepostNavObject>(json)?.RepostRequest;
            }
        }
    }
}
