/*
 * Stage filters for sponsored follow campaigns, including first pass, bidding, monitoring and
 * replacing; None is the zero value.
 */
namespace ZendaVia.Web.Api.Models.SponsoredFollowCampaigns.Params
{
    public enum SponsoredFollowCampaignFilterEnum
    {
        None,
        ActiveFirstPass, 
        Bidding,       
        Monitoring,    
        Replacing,
        Finished,
        Rejected,      
        Submitted      
    }
}
