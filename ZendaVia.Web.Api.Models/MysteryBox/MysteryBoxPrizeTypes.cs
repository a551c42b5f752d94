/*
 * Prize kinds a mystery box can award: free credits or discount credits.
 */
namespace ZendaVia.Web.Api.Models.MysteryBox
{
    public enum MysteryBoxPrizeTypes
    {
        FreeCredits,
        DiscountCredits
    }
}
