/*
 * Client and system details sent as a request body; Newtonsoft.Json writes each property under the
 * camel-case name given in its JsonProperty attribute.
 */
using Newtonsoft.Json;

namespace Communication.SpringApi.Requests
{
	public class LoginHistoryRequest
	{
		[JsonProperty(PropertyName = "clientVersion")]
		public string ClientVersion { get; set; }

		[JsonProperty(PropertyName = "system")]
		public string System { get; set; }

		[JsonProperty(PropertyName = "systemVersion")]
		public string SystemVersion { get; set; }

		[JsonProperty(PropertyName = "systemName")]
		public string SystemName { get; set; }
	}
}
