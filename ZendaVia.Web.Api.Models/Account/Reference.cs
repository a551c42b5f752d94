/*
 * Names the record something relates to by id and name, plus one of five kinds, such as a campaign
 * or a credit purchase.
 */
namespace ZendaVia.Web.Api.Models.Account
{
    public enum ReferenceType
    {
        Campaign,
        RepostRequest,
        CreditPurchase,
        IncentivisedComment,
        SponsoredFollow
    }

    public class Reference
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public ReferenceType ReferenceType { get; set; }
    }
}
