/*
 * Token request body; GrantType is read from the JSON key grant_Type, the other fields from their
 * own names.
 */
using Newtonsoft.Json;

namespace ApiErp.Requests
{
    public class TokenRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Device { get; set; }

        [JsonProperty(PropertyName = "grant_Type")]
        public string GrantType { get; set; }
    }
}
