/*
 * Shapes coupon claim history: one entry per coupon, a page wrapper with a total count, and filter
 * settings carrying page number and page size.
 */
using System;
using System.Collections.Generic;

namespace FendaRex.Elnovia.Models
{
    /// <summary>
    /// Coupon Claim History
    /// </summary>
    public class CouponClaimHistory
    {
        public string couponCode { get; set; }
        public string productId { get; set; }
        public string status { get; set; }
        public DateTime? claimedDate { get; set; }
        public string errorReason { get; set; }
        public int points { get; set; }
    }

    public class lstClaimCouponHistory
    {
        public int totalNumberOfItems { get; set; }
        public List<CouponClaimHistory> items { get; set; }
    }

    /// <summary>
    /// No property in this file has a JsonProperty attribute, so Newtonsoft matches keys to these
    /// lowerCamel names as written.
    /// </summary>
    public class CouponClaimHistoryFilterSettings
    {
        public string claimedDate { get; set; }
        public string couponCode { get; set; }
        public int itemsPerPage { get; set; }
        public int pageNumber { get; set; }
        public string productId { get; set; }
        public string status { get; set; } 
    }
    

}
