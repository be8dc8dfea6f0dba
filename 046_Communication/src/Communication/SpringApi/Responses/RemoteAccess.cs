/*
 * Maps the remote-access setting nested as info.allowRemoteAccess, the path GetRemoteAccess in
 * SpringApiClient reads.
 */
using Communication.Exceptions;
using Newtonsoft.Json;

namespace Communication.SpringApi.Responses
{
	public class RemoteAccess
	{
		[JsonProperty(PropertyName = "info")]
		public RemoteSettings Info { get; set; }
	}

	public class RemoteSettings
	{
		[JsonProperty(PropertyName = "allowRemoteAccess")]
		public bool AllowRemoteAccess { get; set; }
	}

}
