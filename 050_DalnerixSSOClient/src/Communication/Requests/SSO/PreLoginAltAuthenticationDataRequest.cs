/*
 * Wraps PreLoginAltAuthenticateData under one key, giving
 * {"authenticateData":{"rid":…,"alt":…,"uuid":…}} on the wire.
 */
using System.Reflection;
using Newtonsoft.Json;

namespace Dalnerix.SSO.Client.Communication.Requests.SSO
{
    [Obfuscation(Exclude = true)]
    internal class PreLoginAltAuthenticationDataRequest
    {
        [JsonProperty("authenticateData")]
        public PreLoginAltAuthenticateData PreLoginAltAuthenticateData { get; set; }
    }
}
