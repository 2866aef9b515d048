/*
 * Holds the JSON result of a coupon claim, with an overall status, one ClaimCouponCode per coupon
 * and a status message. It also holds plain request and result classes whose keys are their
 * property names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{
    public class ClaimApiResponse
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("couponcode")]
        public List<ClaimCouponCode> CouponCodes { get; set; }

        [JsonProperty("statusMessage")]
        public string StatusMessage { get; set; }
    }

    public class ClaimCouponCode
    {
        [JsonProperty("status")]
        public string CouponCodeStatus { get; set; }

        [JsonProperty("couponcode")]
        public string CouponCode { get; set; }

        [JsonProperty("message")]
        public string CouponCodeMessage { get; set; }

        [JsonProperty("points")]
        public string Point { get; set; }

        /// <summary>
        /// Starts every field as an empty string so a fresh instance has no nulls; a JSON null for
        /// a key still overwrites its default.
        /// </summary>
        public ClaimCouponCode()
        {
            CouponCode = string.Empty;
            CouponCodeStatus = string.Empty;
            CouponCodeMessage = string.Empty;
            Point = string.Empty;
        }
        /// <summary>
        /// Arguments run code, status, message, points, which is not the assignment order below, so
        /// callers must pass Status second and Message third.
        /// </summary>
        public ClaimCouponCode(string CCode,string Status,string Message,string Pts)
        {
            CouponCode = CCode;
            CouponCodeMessage = Message;
            Point = Pts;
            CouponCodeStatus = Status;
        }
    }


    public class CouponClaimRequest
    {
        public CouponClaimRequest()
        {
            // The list starts empty, so Coupons.Add works on a new request without a null check.
            Coupons = new List<string>();
        }

        public List<string> Coupons { get; set; }
    }

    /// <summary>
    /// Result
    /// </summary>
    public class ClaimResult
    {
        public string couponId { get; set; }
        public string status { get; set; }
        public int points { get; set; }
    }

    /// <summary>
    /// Coupon Result
    /// </summary>
    public class ClaimResulSet
    {
        public List<ClaimResult> claimResult { get; set; }
    }


}
