/*
 * Login request body carrying rid, tgt, device, client, system and account fields; Newtonsoft.Json
 * writes each one under the camel-case name in its JsonProperty attribute.
 */
using Newtonsoft.Json;

namespace Communication.SpringApi.Requests
{
	public class LoginRequest
	{
		[JsonProperty(PropertyName = "rid")]
		public string Rid { get; set; }

		[JsonProperty(PropertyName = "tgt")]
		public string Tgt { get; set; }

		[JsonProperty(PropertyName = "deviceId")]
		public string DeviceId { get; set; }

		[JsonProperty(PropertyName = "clientVersion")]
		public string ClientVersion { get; set; }

		[JsonProperty(PropertyName = "system")]
		public string System { get; set; }

		[JsonProperty(PropertyName = "deviceName")]
		public string DeviceName { get; set; }

		[JsonProperty(PropertyName = "accountHash")]
		public string AccountHash { get; set; }

		/// <summary>
		/// Nullable, so a request can be built with no account id.
		/// </summary>
		[JsonProperty(PropertyName = "accountId")]
		public long? AccountId { get; set; }
	}
}
