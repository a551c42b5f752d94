/*
 * A named feature switch and whether it is on.
 */
namespace ZendaVia.Web.Api.Models.Features
{
    public class FeatureToggle
    {
        public string Name { get; set; }
        public bool State { get; set; }
    }
}
