using System;
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Statics;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.RepostCampaigns;

namespace ValnoTro.Core.Standard.ViewModels.Base
{
    /// <summary>A page that changes one of the member's campaigns, which its navigation object carries.</summary>
    public abstract class BaseCampaignViewModel : BaseViewModel
    {
        private readonly string _navObjectKey;

        protected BaseCampaignViewModel(string navObjectKey, IRepostCampaignDataSource campaigns)
        {
            _navObjectKey = navObjectKey;
            Campaigns = campaigns;
        }

        public RepostCampaign RepostCampaign { get; private set; }

        public string BudgetText => $"Budget: {RepostCampaign?.MaxStandardCreditSpend} credits";

        public string BudgetRemainingText => $"Left to spend: {RepostCampaign?.StandardCreditSpendLeft} credits";

        protected IRepostCampaignDataSource Campaigns { get; }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Each campaign page's navigation object holds the campaign alone.
            if (parameters.Data.TryGetValue(_navObjectKey, out var json))
            {
                RepostCampaign = JObject.Parse(json)[nameof(RepostCampaign)]?.ToObject<RepostCampaign>();
            }
        }

        /// <summary>Makes the change; once it is made the page is closed and the member's data loaded again.</summary>
        protected async Task ChangeAsync(Func<Task> change, Action close)
        {
            if (await RunApiAsync(change))
            {
                close();
                MessagingCenter.Send(new BroadcastMessage(), "RefreshUserData");
            }
        }
    }
}
