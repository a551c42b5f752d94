/*
 * Groups a list of products of any type with an optional coupon and its description.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    using System.Collections.Generic;

    public class ProductContainer<T>
    {
        public string Coupon { get; set; }

        public string CouponDescription { get; set; }

        public IList<T> Products { get; set; }
    }
}
