/*
 * Carries only a code string, in a class of its own.
 */
namespace ZendaVia.Web.Api.Models.ManagedCampaigns
{
    using System;

    public class ManagedCampaignApplication
    {
        public String Code { get; set; }
    }
}
