/*
 * Takes its campaign through the base class from the bundle under BoostCampaignNavObject and, on
 * the boost command, hands ChangeAsync a request consuming one free boost for the campaign's id,
 * with the close message as the follow-up.
 */
using MvvmCross.Commands;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.RepostCampaigns;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>Boosts a campaign with one of the free boosts its member's plan gave it.</summary>
    public class FreeBoostCampaignViewModel : BaseCampaignViewModel
    {
        public FreeBoostCampaignViewModel(IRepostCampaignDataSource campaigns) : base("BoostCampaignNavObject", campaigns)
        {
            BoostCampaignCommand = new MvxAsyncCommand(() => ChangeAsync(
                () => Campaigns.ConsumeRepostCampaignBoostAsync(new ConsumeRepostCampaignBoost { RepostCampaignId = RepostCampaign.Id }),
                () => MessagingCenter.Send(this, "CloseFreeBoostCampaign")));
        }

        /// <summary>
        /// Shows the count from the campaign as loaded, not after boosting.
        /// </summary>
        public string BoostText => $"Use a Free Boost ({RepostCampaign?.BoostsAvailable} left)";

        public IMvxAsyncCommand BoostCampaignCommand { get; }
    }
}
