/*
 * Maps a JSON object of named service lists onto typed properties. Each key, given in its
 * JsonProperty attribute, holds a list of LoggedServiceAddress entries, so one service may have
 * several endpoints. A key absent from the JSON leaves its list null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Communication.PublicApi.Responses
{
    public class LoggedServiceAddresses
    {
        /// <summary>
        /// Binding follows the attribute's key rather than the property name; for example, the key
        /// rsc fills Rsync.
        /// </summary>
        [JsonProperty("rsc")]
        public IList<LoggedServiceAddress> Rsync { get; set; }

        [JsonProperty("gg")]
        public IList<LoggedServiceAddress> Gg { get; set; }

        [JsonProperty("ws")]
        public IList<LoggedServiceAddress> Ws { get; set; }

        [JsonProperty("sws")]
        public IList<LoggedServiceAddress> Sws { get; set; }

        [JsonProperty("mws")]
        public IList<LoggedServiceAddress> Mws { get; set; }

        [JsonProperty("sso")]
        public IList<LoggedServiceAddress> SSO { get; set; }

        [JsonProperty("csm")]
        public IList<LoggedServiceAddress> Csm { get; set; }

        [JsonProperty("profile")]
        public IList<LoggedServiceAddress> Profile { get; set; }

        [JsonProperty("sso_apps")]
        public IList<LoggedServiceAddress> SSOApps { get; set; }

        [JsonProperty("event_server")]
        public IList<LoggedServiceAddress> Es { get; set; }

        [JsonProperty("events")]
        public IList<LoggedServiceAddress> Events { get; set; }

        [JsonProperty("autoupdater")]
        public IList<LoggedServiceAddress> Au { get; set; }

        [JsonProperty("downloader")]
        public IList<LoggedServiceAddress> Downloader { get; set; }

        [JsonProperty("uploader")]
        public IList<LoggedServiceAddress> Uploader { get; set; }

        [JsonProperty("public_api")]
        public IList<LoggedServiceAddress> PublicApi { get; set; }
    }
}
