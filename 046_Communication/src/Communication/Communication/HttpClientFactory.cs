/*
 * Builds HttpClient instances whose base address is the current server for an address name, read
 * from the injected addressing at call time. Each call makes a new client, so a later switch of
 * the current server only affects clients created after it.
 */
using System;
using System.Net.Http;

namespace Communication.Communication
{
  public class HttpClientFactory : IHttpClientFactory
  {
    private readonly IServersAddressing _serversAddressing;

    public HttpClientFactory(IServersAddressing serversAddressing)
    {
      _serversAddressing = serversAddressing;
    }

    /// <summary>
    /// Resolves the PublicApi address, the same address name that CreatePublicApiClient uses.
    /// </summary>
    public HttpClient CreateFilesMicroServiceClient()
    {
      // Cookies are turned off on the handler. GetCurrentAddress throws InvalidOperationException
      // if the address name has no addresses.
      HttpClient httpClient = new HttpClient(new HttpClientHandler { UseCookies = false });
      httpClient.BaseAddress = new Uri(_serversAddressing.GetCurrentAddress(AddressName.PublicApi));
      return httpClient;
    }

    public HttpClient CreatePublicApiClient()
    {
      HttpClient httpClient = new HttpClient(new HttpClientHandler { UseCookies = false });
      httpClient.BaseAddress = new Uri(_serversAddressing.GetCurrentAddress(AddressName.PublicApi));
      return httpClient;
    }

    public HttpClient CreateSpringApiClient()
    {
      HttpClient httpClient = new HttpClient(new HttpClientHandler { UseCookies = false });
      httpClient.BaseAddress = new Uri(_serversAddressing.GetCurrentAddress(AddressName.WWWApi));
      return httpClient;

    }
  }
}
