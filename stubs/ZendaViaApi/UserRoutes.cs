// User routes of the ZendaVia web API stand-in: members: searching them and their profiles.
using Microsoft.AspNetCore.Builder;

namespace ZendaViaApi
{
    public static class UserRoutes
    {
        public static void MapUserRoutes(this WebApplication app)
        {
        }
    }
}
