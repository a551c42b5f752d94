/*
 * Integer ids for medium kinds: unknown, request and campaign.
 */
namespace ZendaVia.Web.Api.Models.Shared
{
    public static class MediumTypes
    {
        public static int Unknown = 1;
        public static int Request = 2;
        public static int Campaign = 3;
    }
}
