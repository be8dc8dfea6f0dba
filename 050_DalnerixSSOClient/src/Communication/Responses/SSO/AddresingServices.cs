/*
 * Json.NET models for service addresses. Each AddresingService is one endpoint given as protocol,
 * host, port and URI, all kept as strings, and AddresingServiceses groups lists of endpoints under
 * service keys. A key absent from the JSON leaves its list null, so callers must check it before
 * indexing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Dalnerix.SSO.Client.Communication.Responses.SSO
{
    public class AddresingService
    {
        [JsonProperty("proto")]
        public string Proto { get; set; }

        [JsonProperty("host")]
        public string Host { get; set; }

        /// <summary>
        /// Port stays a string, so any numeric conversion is left to the caller.
        /// </summary>
        [JsonProperty("port")]
        public string Port { get; set; }

        [JsonProperty("uri")]
        public string Uri { get; set; }
    }

    [Serializable]
    public class AddresingServiceses
    {
        [JsonProperty("rsync")]
        public IList<AddresingService> Rsync { get; set; }

        /// <summary>
        /// Several properties differ from their keys: rsc fills RsyncIbard6, event_server fills Es,
        /// and autoupdater fills Au.
        /// </summary>
        [JsonProperty("rsc")]
        public IList<AddresingService> RsyncIbard6 { get; set; }

        [JsonProperty("gg")]
        public IList<AddresingService> Gg { get; set; }

        [JsonProperty("ws")]
        public IList<AddresingService> Ws { get; set; }

        [JsonProperty("sws")]
        public IList<AddresingService> Sws { get; set; }

        [JsonProperty("mws")]
        public IList<AddresingService> Mws { get; set; }

        [JsonProperty("sso")]
        public IList<AddresingService> SSO { get; set; }

        [JsonProperty("csm")]
        public IList<AddresingService> Csm { get; set; }

        [JsonProperty("profile")]
        public IList<AddresingService> Profile { get; set; }

        [JsonProperty("sso_apps")]
        public IList<AddresingService> SSOApps { get; set; }

        [JsonProperty("event_server")]
        public IList<AddresingService> Es { get; set; }

        [JsonProperty("autoupdater")]
        public IList<AddresingService> Au { get; set; }

        [JsonProperty("downloader")]
        public IList<AddresingService> Downloader { get; set; }

        [JsonProperty("uploader")]
        public IList<AddresingService> Uploader { get; set; }
        
        [JsonProperty("public_api")]
        public IList<AddresingService> PublicApi { get; set; }
    }
}
