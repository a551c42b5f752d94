/*
 * Pairs a set of genres with a single integer reach.
 */
namespace ZendaVia.Web.Api.Models.ManagedCampaigns
{
    using System;

    public class GenresReach
    {
        public String[] Genres { get; set; }

        public Int32 Reach { get; set; }
    }
}
