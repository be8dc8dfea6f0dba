/*
 * Login result read from camel-case JSON names. It holds the account id, session id, optional
 * region, account hash, regulations address, service addresses and user id.
 */
using System;
using Communication.Communication;
using Communication.Exceptions;
using Communication.PublicApi.Responses;
using Newtonsoft.Json;

namespace Communication.SpringApi.Responses
{
	public class LoginResponse
	{
		[JsonProperty(PropertyName = "accountId")]
		public long AccountId { get; set; }

		[JsonProperty(PropertyName = "sessionId")]
		public string SessionId { get; set; }

		[JsonProperty(PropertyName = "regionId")]
		public Guid? RegionId { get; set; }

		[JsonProperty(PropertyName = "accountHash")]
		public string AccountHash { get; set; }

		[JsonProperty(PropertyName = "regulationsUrl")]
		public string RegulationsUrl { get; set; }

		[JsonProperty(PropertyName = "serviceAddresses")]
		public LoggedServiceAddresses ServiceAddresses { get; set; }

		[JsonProperty(PropertyName = "userId")]
		public long UserId { get; set; }

		/// <summary>
		/// Call after deserializing. If accountId is missing, the long keeps its default of 0 and
		/// fails the first check, throwing ParameterNotFoundException. A null, empty or whitespace
		/// SessionId fails the second check.
		/// </summary>
		public void Validate()
		{
			if (AccountId <= 0)
			{
				throw new ParameterNotFoundException("AccountId is invalid or missing.");
			}

			if (string.IsNullOrWhiteSpace(SessionId))
			{
				throw new ParameterNotFoundException("SessionId is missing.");
			}
		}
	}
}
