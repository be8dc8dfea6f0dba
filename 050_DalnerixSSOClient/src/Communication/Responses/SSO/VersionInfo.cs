/*
 * Json.NET model of six string fields: service, platform, platform version, platform architecture,
 * application version and language. They are written under snake_case keys such as
 * platform_version and app_version.
 */
using Newtonsoft.Json;
using System;

namespace Dalnerix.SSO.Client.Communication.Responses.SSO
{
    [Serializable]
    public class VersionInfo
    {

        [JsonProperty("service")]
        public string Service { get; set; }

        [JsonProperty("platform")]
        public string Platform { get; set; }

        [JsonProperty("platform_version")]
        public string PlatformVersion { get; set; }

        [JsonProperty("platform_arch")]
        public string PlatformArch { get; set; }

        [JsonProperty("app_version")]
        public string AppVersion { get; set; }

        [JsonProperty("lang")]
        public string Lang { get; set; }
    }
}
