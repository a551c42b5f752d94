namespace ZendaVia.Web.Api.Models.Purchases
{
    using System;
    using ZendaVia.Web.Api.Models.Users;

    /// <summary>
    /// All the information relating to an iOS in-app purchase that occurred on ZendaVia.
    /// </summary>
    public class IapPurchase
    {
        public Int32 Id { get; set; }
    }
}
