/*
 * Describes a mystery box prize: title, description, prize type as text, a coupon code and a
 * ValidTo time.
 */
namespace ZendaVia.Web.Api.Models.MysteryBox
{
    using System;

    public class MysteryBoxPrize
    {
        public String Title { get; set; }

        public String Description { get; set; }

        public String PrizeType { get; set; }

        public String CouponCode { get; set; }

        public DateTime ValidTo { get; set; }
    }
}
