/*
 * Reports a page view under the given name to analytics.
 */
namespace ValnoTro.Core.Standard.Services
{
    public interface IGoogleAnalyticsService
    {
        void TrackPage(string pageName);
    }
}
