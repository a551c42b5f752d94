/*
 * Carries a feedback campaign on top of CampaignBase: its credit budget, payment, state, privacy
 * level and per-viewer flags, with two computed budget figures.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    using System;
    using System.Collections.Generic;
    using ZendaVia.Web.Api.Models.BaseTypes;
    using ZendaVia.Web.Api.Models.Purchases;
    using ZendaVia.Web.Api.Models.Shared;
    using ZendaVia.Web.Api.Models.Users;

    public class FeedbackCampaign : CampaignBase
    {
        public int MaxCreditSpend { get; set; }

        public int CurrentCreditSpend { get; set; }

        public int CurrentCreditEscrow { get; set; }

        public int CreditSpendLeft { get { return this.MaxCreditSpend - this.CurrentCreditSpend; } }

        /// <summary>
        /// Unlike CreditSpendLeft, this also subtracts credits held in escrow. For example, a max
        /// of 100, 30 spent and 20 in escrow give 70 and 50. Neither figure is clamped, so both can
        /// go negative.
        /// </summary>
        public int AvailableCreditSpendLeft { get { return this.MaxCreditSpend - this.CurrentCreditSpend - this.CurrentCreditEscrow; } }

        public CreditPayment CreditPayment { get; set; }

        public DateTime? LastSelectedTime { get; set; }

        public FeedbackCampaignState State { get; set; }

        public FeedbackCampaignPrivacyLevel PrivacyLevel { get; set; }

        public string SubmitterMessage { get; set; }

        public bool AlreadyResponded { get; set; }

        public bool UserActiveRecently { get; set; }

        public IList<string> Tags { get; set; }
    }
}
