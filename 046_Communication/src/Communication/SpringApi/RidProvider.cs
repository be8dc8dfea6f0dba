/*
 * Fetches a rid from the rid-connector endpoint through a client base used when no user is logged
 * in. The constructor takes one HttpClient from the base and adds the ClientVersion header to it
 * once. Every later GetRid call reuses that client and so sends the header.
 */
using System;
using System.Net.Http;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;
using System.Threading.Tasks;
using Communication.Communication;
using Communication.SpringApi.Responses;
using Helpers;
using NLog;

namespace Communication.SpringApi
{
	public sealed class RidProvider : NotLoggedUserHttpClientBase, IRidProvider
	{
		private readonly HttpClient _httpClient;
		private readonly AppVersion _appVersion;

		public RidProvider(IGlobalServersAddressing globalServerAddressing, AppVersion appVersion, IHttpClientFactory clientFactory, ILogger logger) : base(clientFactory, globalServerAddressing, AddressName.WWWApi, logger)
		{
			_appVersion = appVersion;
			_httpClient = GetHttpClient();
			_httpClient.DefaultRequestHeaders.Add("ClientVersion", _appVersion.Version);
		}

		public async Task<string> GetRid()
		{
			var url = new Uri(BaseAddr, "rid-connector");
			var responseMessage = await _httpClient.GetAsync(url);
			// A failure status throws HttpRequestException here, so ResponseValidator's error
			// mapping is never reached for this call.
			responseMessage.EnsureSuccessStatusCode();

			var rid = await ResponseValidator.Validate<RidResponse>(responseMessage);
			// Params holds the RidResponse payload taken out of the envelope.
			return rid.Params.Rid;
		}
	}
}
