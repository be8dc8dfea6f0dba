/*
 * Maps a JSON object whose about member holds a login string.
 */
using Newtonsoft.Json;

namespace Communication.SpringApi.Responses
{
	public class AboutResponse
	{
		[JsonProperty("about")]
		public AboutInfo About { get; set; }
	}

	public class AboutInfo
	{
		[JsonProperty("login")]
		public string Login { get; set; }
	}
}
