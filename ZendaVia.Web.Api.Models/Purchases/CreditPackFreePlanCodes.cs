/*
 * String codes for a credit pack's free-plan option; None is the literal "none", not null.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    public static class CreditPackFreePlanCodes
    {
        public const string Create = "create";
        public const string FreeMonth = "free_month";
        public const string Upgrade = "upgrade";
        public const string None = "none";
    }
}
