/*
 * Whether a response-rate reset is allowed now, and when the next free one becomes available.
 */
using System;

namespace ZendaVia.Web.Api.Models.Users
{
    public class CanResetResponseRate
    {
        public bool CanReset { get; set; }
        public DateTime? NextFreeResetTime { get; set; }
    }
}
