/*
 * Token reply using OAuth field names, where token_type is always the constant bearer.
 */
using Newtonsoft.Json;

namespace ApiErp.Response
{
    public class TokenResponse
    {
        [JsonProperty(PropertyName = "access_token")]
        public string AccessToken { get; set; }

        [JsonProperty(PropertyName = "token_type")]
        public string TokenType => "bearer";
    }
}
