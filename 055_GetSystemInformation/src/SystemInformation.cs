/*
 * Data holder filled by InformationsOS; each JsonProperty gives the camelCase name used when
 * serializing with Newtonsoft.Json, e.g. DeviceId is written as deviceId. Properties a platform
 * branch leaves unset stay null.
 */
namespace GetSystemInformation
{
    using Newtonsoft.Json;

    public class SystemInformation
    {
        [JsonProperty(PropertyName = "deviceId")]
        public string DeviceId { get; set; }


        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }

        [JsonProperty(PropertyName = "system")]
        public string System { get; set; }

        [JsonProperty(PropertyName = "systemVersion")]
        public string SystemVersion { get; set; }

        [JsonProperty(PropertyName = "systemName")]
        public string SystemName { get; set; }

        [JsonProperty(PropertyName = "systemArchitecture")]
        public string SystemArchitecture { get; set; }

        [JsonProperty(PropertyName = "deviceName")]
        public string DeviceName { get; set; }

        [JsonProperty(PropertyName = "lang")]
        public string Lang { get; set; }
    }
}
