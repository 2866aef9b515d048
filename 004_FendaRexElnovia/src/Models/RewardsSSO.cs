/*
 * Receives a redirect URL and a session id from JSON, bound to the keys redirectUrl and sessionID.
 */
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{
    public class RewardsSSO
    {
        [JsonProperty("redirectUrl")]
        public string RedirectURL { get; set; }

        [JsonProperty("sessionID")]
        public string SessionID { get; set; }
    }
}
