/*
 * Creates HTTP clients bound to the server addresses of particular services.
 */
using System.Net.Http;

namespace Communication.Communication
{
  public interface IHttpClientFactory
  {
    HttpClient CreateSpringApiClient();
    HttpClient CreatePublicApiClient();
    HttpClient CreateFilesMicroServiceClient();
  }
}
