/*
 * Wires one command that stops the campaign the base class loads from the StopCampaignNavObject
 * entry. The command hands ChangeAsync the stop call and the CloseStopCampaign message as its two
 * steps.
 */
using MvvmCross.Commands;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>Stops a running campaign; its unspent budget returns to the member.</summary>
    public class StopCampaignViewModel : BaseCampaignViewModel
    {
        public StopCampaignViewModel(IRepostCampaignDataSource campaigns) : base("StopCampaignNavObject", campaigns)
        {
            StopCampaignCommand = new MvxAsyncCommand(() => ChangeAsync(
                () => Campaigns.StopRepostCampaignAsync(RepostCampaign.Id),
                () => MessagingCenter.Send(this, "CloseStopCampaign")));
        }

        public IMvxAsyncCommand StopCampaignCommand { get; }
    }
}
