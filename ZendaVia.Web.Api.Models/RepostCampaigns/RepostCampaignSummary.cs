/*
 * Refers to a repost campaign by its id alone.
 */
namespace ZendaVia.Web.Api.Models.RepostCampaigns
{
    using System;

    public class RepostCampaignSummary
    {
        public Int32 Id { get; set; }
    }
}
