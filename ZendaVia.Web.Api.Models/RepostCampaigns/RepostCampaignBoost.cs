namespace ZendaVia.Web.Api.Models.RepostCampaigns
{
    using System;
    using ZendaVia.Web.Api.Models.Purchases;

    /// <summary>
    /// Details of an active repost campaign boost.
    /// </summary>
    public class RepostCampaignBoost
    {
        public int Id { get; set; }

        public DateTime Created { get; set; }

        public BoostSource BoostSource { get; set; }
    }
}
