/*
 * Newtonsoft.Json targets for OTP and account-activation replies: each JsonProperty binds a
 * camelCase JSON key to a property, and actOtpResponse nests the User model from User.cs beside
 * the activation code.
 */
using Newtonsoft.Json;
using System;

namespace FendaRex.Elnovia.Models
{
    public class AcctDetails
    {
        [JsonProperty("id")]
        public Guid id { get; set; }
        [JsonProperty("username")]
        public string username { get; set; }
        [JsonProperty("emailAddress")]
        public string emailAddress { get; set; }
        [JsonProperty("mobilePhoneNumber")]
        public string mobilePhoneNumber { get; set; }
    }
    public class actOtpResponse
    {
        [JsonProperty("user")]
        public User user { get; set; }
        [JsonProperty("activationCode")]
        public string ActivationCode { get; set; }
    }
    public class OTPResponse
    {
        [JsonProperty("otp")]
        public string otp { get; set; }

        [JsonProperty("referenceID")]
        public string referenceID { get; set; }

        /// <summary>
        /// Typed int, so a JSON message that is not numeric makes deserialization throw, and an
        /// absent one leaves 0.
        /// </summary>
        [JsonProperty("message")]
        public int message { get; set; }

        [JsonProperty("expiryTime")]
        public string expiryTime { get; set; }
    }
}
