/*
 * Receives one member's account summary from JSON, with each property bound to the key named in
 * its JsonProperty attribute rather than to its own name. It carries identity and contact details,
 * the linked TSO and ASM contacts, point figures, and the dates of account events.
 */
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{
    public class AccountSummaryReportResponse
    {
        [JsonProperty("currentUserId")]
        public string CurrentUserId { get; set; }

        [JsonProperty("memberCode")]
        public string MemberCode { get; set; }

        [JsonProperty("memberName")]
        public string MemberName { get; set; }

        [JsonProperty("firmName")]
        public string FirmName { get; set; }

        [JsonProperty("role")]
        public string Role { get; set; }
        
        [JsonProperty("region")]
        public string Region { get; set; }

        [JsonProperty("tsoName")]
        public string TSOName { get; set; }

        [JsonProperty("tsoMobileNumber")]
        public string TSOMobileNumber { get; set; }

        [JsonProperty("asmName")]
        public string ASMName { get; set; }

        [JsonProperty("asMmobileNumber")]
        public string ASMMobileNumber { get; set; }        

        [JsonProperty("mobileNumber")]
        public string MobileNumber { get; set; }

        /// <summary>
        /// Point figures here are whole numbers held as long, while the cumulative figure at the
        /// end of the class is a string.
        /// </summary>
        [JsonProperty("pointsAwarded")]
        public long PointsAwarded { get; set; }

        [JsonProperty("pointsRedeemed")]
        public long PointsRedeemed { get; set; }

        [JsonProperty("pointsEarnedToday")]
        public long pointsEarnedToday  { get; set; }

        [JsonProperty("pointsEarnedThisWeek")]
        public long pointsEarnedThisWeek { get; set; }

        [JsonProperty("pointsEarnedThisMonth")]
        public long pointsEarnedThisMonth { get; set; }

        [JsonProperty("pointsBalance")]
        public long PointsBalance { get; set; }

        /// <summary>
        /// Dates arrive as strings and are kept exactly as sent, with no parsing, so any date
        /// formatting is left to the code that shows them.
        /// </summary>
        [JsonProperty("resistrationDate")]
        public string ResistrationDate { get; set; }

        [JsonProperty("lastPointEarnedDate")]
        public string LastPointEarnedDate { get; set; }

        [JsonProperty("lastPointRedeemedDate")]
        public string LastPointRedeemedDate { get; set; }

        /// <summary>
        /// Bound to the participantTotalEarnPoint key whatever the property is called, so renaming
        /// the property leaves the JSON unchanged but changing the key does not.
        /// </summary>
        [JsonProperty("participantTotalEarnPoint")]
        public string CumulativeEarnedPoint { get; set; }
    }
}
