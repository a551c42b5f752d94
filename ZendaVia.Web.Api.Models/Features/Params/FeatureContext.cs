/*
 * Where a feature applies: any context, server, web, mobile, Android or iOS.
 */
namespace ZendaVia.Web.Api.Models.Features.Params
{
    public enum FeatureContext
    {
        Any,
        Server,
        Web,
        Mobile,
        Android,
        Ios
    }
}
