/*
 * Carries the snake_case error and error_description keys of a JSON error body as two strings.
 */
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{
    public class AuthBadRequestResponse
    {
        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonProperty("error_description")]
        public string ErrorDescription { get; set; }
    }
}
