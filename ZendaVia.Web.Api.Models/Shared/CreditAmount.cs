/*
 * Repost credit figures: RepostTotal subtracts the fee, and RepostCost adds comment credits only
 * when claimed, so 100 credits, fee 10 and 20 claimed give 90 and 120.
 */
namespace ZendaVia.Web.Api.Models.Shared
{
    public class CreditAmount
    {
        public int RepostCredits { get; set; }
        public int RepostFee { get; set; }
        public int CommentCredits { get; set; }
        public bool CommentCreditsClaimed { get; set; }

        public int RepostTotal => RepostCredits - RepostFee;
        public int RepostCost => RepostCredits + (CommentCreditsClaimed ? CommentCredits : 0);
    }
}
