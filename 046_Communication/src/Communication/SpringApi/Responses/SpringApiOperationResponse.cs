/*
 * Envelope shared by API replies: any reply may carry an error with a type, specific type and id,
 * and SpringApiResponse<T> adds the typed params payload.
 */
using Newtonsoft.Json;

namespace Communication.SpringApi.Responses
{
	internal class SpringApiBaseResponse
	{
		[JsonProperty("error")]
		public PublicApiError Error { get; set; }
	}

	internal class SpringApiResponse<T> : SpringApiBaseResponse
	{
		/// <summary>
		/// The setter is private, so only deserialization fills Params; Newtonsoft.Json can use it
		/// because of the JsonProperty attribute.
		/// </summary>
		[JsonProperty("params")]
		public T Params { get; private set; }
	}

	internal class PublicApiError
	{
		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("specificType")]
		public string SpecificType { get; set; }

		[JsonProperty("id")]
		public string Id { get; set; }
	}
}
