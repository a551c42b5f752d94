/*
 * Loads the member's plan and credit balance on Initialize, then derives the boost's price and
 * whether it is affordable. The command boosts through ChangeAsync, which closes the page and
 * refreshes user data on success.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>Boosts a campaign for credits, where the member's balance pays for it.</summary>
    public class BoostCampaignViewModel : BaseCampaignViewModel
    {
        private readonly IAccountDataSource _account;
        private SubscriptionPlan _plan;
        private int _credits;

        /// <summary>
        /// The base class reads the campaign from the bundle entry under this key.
        /// </summary>
        public BoostCampaignViewModel(IRepostCampaignDataSource campaigns, IAccountDataSource account) : base("BoostCampaignNavObject", campaigns)
        {
            _account = account;
            BoostCampaignCommand = new MvxAsyncCommand(() => ChangeAsync(
                () => Campaigns.BoostRepostCampaignAsync(RepostCampaign.Id),
                () => MessagingCenter.Send(this, "CloseBoostCampaign")));
        }

        public string BoostCostLabel => $"Boost cost on the {_plan?.text} plan";

        /// <summary>As the API prices a boost: ten of the campaign's reposts, times the plan's factor.</summary>
        public int BoostCost => _plan == null || RepostCampaign?.CreditAmount == null
            ? 0
            : (int)Math.Ceiling(RepostCampaign.CreditAmount.RepostCredits * 10 * (_plan.BoostCampaignCostFactor ?? 1m));

        /// <summary>
        /// Example: RepostCredits 3 with a factor of 1.25 costs ceil(37.5) = 38, so 38 credits or
        /// more are needed. With no plan loaded, CanBoost stays false.
        /// </summary>
        public bool CanBoost => _plan?.CanBoostCampaign == true && _credits >= BoostCost;

        public string BoostText => $"Boost for {BoostCost} credits";

        public IMvxAsyncCommand BoostCampaignCommand { get; }

        public override Task Initialize() => RunApiAsync(async () =>
        {
            var me = await _account.GetCurrentUserAsync(true);
            _plan = me.SubscriptionPlan;
            _credits = me.StandardCredits;
            // Plan and credits are plain fields, so every derived text and flag is re-raised at
            // once.
            RaiseAllPropertiesChanged();
        });
    }
}
