/*
 * Deserialization target for the update-check reply: IsSupported plus an optional Update that
 * names the version, installer-or-zip kind, deferral and download URLs.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace UpdateDownloader
{
    public class CheckUpdateResponse
    {
        [JsonProperty(PropertyName = "isSupported")]
        public bool IsSupported { get; set; }

        /// <summary>
        /// Null when nothing is offered; every caller tests it before downloading.
        /// </summary>
        [JsonProperty(PropertyName = "update")]
        public Update Update { get; set; }
    }

    public class Update
    {
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }


        [JsonProperty(PropertyName = "isInstaller")]
        public bool IsInstaller { get; set; }


        [JsonProperty(PropertyName = "deferred")]
        public bool Deferred { get; set; }


        [JsonProperty(PropertyName = "files")]
        public IEnumerable<string> Files { get; set; }
    }
}
