/*
 * Carries one optional integer rating, which may be null.
 */
namespace ZendaVia.Web.Api.Models.RepostRequests
{
    using System;

    public class RepostRating
    {
        public Int32? Rating { get; set; }
    }
}
