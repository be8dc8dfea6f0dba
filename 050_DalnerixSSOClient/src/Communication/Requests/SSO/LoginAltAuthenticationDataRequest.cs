/*
 * Request-body model for the login-alt call, which Json.NET writes as an authenticateData object
 * holding rid, oldAlt and alt, next to a deviceData object. SSORequestsFactory fills OldAlt with
 * the previous token and Alt with the new one.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using RestSharp.Deserializers;

namespace Dalnerix.SSO.Client.Communication.Requests.SSO
{
    [Obfuscation(Exclude = true)]
    internal class LoginAltAuthenticationDataRequest
    {
        [JsonProperty("authenticateData")]
        public LoginAltAuthenticateData LoginAltAuthenticateData { get; set; }

        [JsonProperty("deviceData")]
        public LoginAltDeviceData LoginAltDeviceData { get; set; }
    }

    [Obfuscation(Exclude = true)]
    internal class LoginAltAuthenticateData
    {
        [JsonProperty("rid")]
        public String Rid { get; set; }
        [JsonProperty("oldAlt")]
        public string OldAlt { get; set; }
        [JsonProperty("alt")]
        public string Alt { get; set; }
    }
}
