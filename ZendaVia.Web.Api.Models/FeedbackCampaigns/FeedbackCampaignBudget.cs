/*
 * Pairs a credit spend with its credit fee as two plain integers.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    public class FeedbackCampaignBudget
    {
        public int CreditSpend { get; set; }

        public int CreditFee { get; set; }
    }
}
