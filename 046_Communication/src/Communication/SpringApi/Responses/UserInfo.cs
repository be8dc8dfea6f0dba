/*
 * Maps a reply whose user-account member holds the account hash and user id; the hyphenated name
 * needs an explicit JsonProperty.
 */
using Communication.PublicApi.Responses;
using Newtonsoft.Json;

namespace Communication.SpringApi.Responses
{
	public class UserInfo
	{
		[JsonProperty("user-account")]
		public UserAccount UserAccount { get; set; }
	}

	public class UserAccount
	{
		[JsonProperty("accountHash")]
		public string AccountHash { get; set; }

		[JsonProperty(("userId"))]
		public long UserId { get; set; }
	}
}
