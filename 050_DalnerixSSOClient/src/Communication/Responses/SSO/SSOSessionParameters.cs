/*
 * Immutable holder for tgt, user hash and rid, exposed to COM; the JsonProperty attributes let
 * Json.NET set the private setters when it deserializes.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace Dalnerix.SSO.Client.Communication.Responses.SSO
{
    [ComVisible(true)]
    [Guid("E2F6EB72-0739-45A6-AC17-A50DA4AC0E19")]
    [Obfuscation(Exclude = true)]
    public class SSOSessionParameters : ISSOSessionParameters
    {
        [JsonProperty]
        public string Tgt { get; private set; }

        [JsonProperty]
        public string UserHash { get; private set; }

        [JsonProperty]
        public string Rid { get; private set; }

        private SSOSessionParameters()
        {
        }

        public SSOSessionParameters(string tgt, string userHash, string rid)
        {
            Tgt = tgt;
            UserHash = userHash;
            Rid = rid;
        }

        /// <summary>
        /// The shorter constructors leave UserHash null, and the one-argument form also leaves Rid
        /// null.
        /// </summary>
        public SSOSessionParameters(string tgt, string rid)
        {
            Tgt = tgt;
            Rid = rid;
        }

        public SSOSessionParameters(string tgt)
        {
            Tgt = tgt;
        }

        public override string ToString()
        {
            // Serializes to compact JSON with nulls included, then encodes the UTF-8 bytes as
            // Base64; for example, {"Tgt":"t","UserHash":null,"Rid":"r"} before encoding.
            return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this, Formatting.None)));
        }
    }
}
