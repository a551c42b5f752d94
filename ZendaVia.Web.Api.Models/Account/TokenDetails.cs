/*
 * Bearer and refresh tokens with their expiry time, which ConnectAccount inherits.
 */
using System;

namespace ZendaVia.Web.Api.Models.Account
{
    public class TokenDetails
    {
        public string BearerToken { get; set; }

        public string RefreshToken { get; set; }

        public DateTime ExpiryTime { get; set; }
    }
}
