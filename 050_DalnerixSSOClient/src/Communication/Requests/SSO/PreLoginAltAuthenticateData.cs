using System.Reflection;

namespace Dalnerix.SSO.Client.Communication.Requests.SSO
{
    /// <summary>
    /// Excluded from renaming so the JSON property attributes still bind by reflection.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class PreLoginAltAuthenticateData
    {
        /// <summary>
        /// Device identifier (can be obtained in Preaunthetication)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("rid")]
        public string Rid { get; set; }


        /// <summary>
        /// Device Token Encrypted by server pubic key
        /// </summary>
        [Newtonsoft.Json.JsonProperty("alt")]
        public string Alt { get; set; }


        /// <summary>
        /// Device identifier
        /// </summary>
        [Newtonsoft.Json.JsonProperty("uuid")]
        public string Uuid { get; set; }
    }
}
