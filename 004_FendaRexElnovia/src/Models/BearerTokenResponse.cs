/*
 * Maps a token JSON body to typed properties. JsonProperty bridges snake_case keys such as
 * access_token and camelCase ones such as expiresUtc, so renaming a property does not change the
 * key it reads.
 */
using System;
using Newtonsoft.Json;
namespace FendaRex.Elnovia.Models
{
    public class BearerTokenResponse
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        [JsonProperty("expires_in")]
        public long ExpiresIn { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("expiresUtc")]
        public DateTimeOffset ExpiresUtc { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("isAdmin")]
        public bool IsAdmin { get; set; }
    }
}
