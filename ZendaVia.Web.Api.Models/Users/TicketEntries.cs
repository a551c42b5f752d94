/*
 * Ticket draw status: the opt-in flag, today's tickets against a daily maximum, the total entries
 * and an optional next draw time.
 */
using System;

namespace ZendaVia.Web.Api.Models.Users
{
    public class TicketEntries
    {
        public bool IsOptedIn { get; set; }
        public int TicketsToday { get; set; }
        public int TicketsTodayMax { get; set; }
        public int TotalInDraw { get; set; }
        public DateTime? NextDraw { get; set; }
    }
}
