/*
 * A tag with flags for whether it matched and whether it is suppressed.
 */
namespace ZendaVia.Web.Api.Models.Shared
{
    public class TargetTag
    {
        public string Tag { get; set; }

        public bool Matched { get; set; }

        public bool Suppressed { get; set; }
    }
}
