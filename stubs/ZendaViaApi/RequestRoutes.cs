// Request routes of the ZendaVia web API stand-in: repost requests: the incoming and outgoing requests, answering and rating them.
using Microsoft.AspNetCore.Builder;

namespace ZendaViaApi
{
    public static class RequestRoutes
    {
        public static void MapRequestRoutes(this WebApplication app)
        {
        }
    }
}
