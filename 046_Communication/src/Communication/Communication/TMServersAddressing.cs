using System;
using Dalnerix.SSO.Client;
using Dalnerix.SSO.Client.Communication.Responses.SSO;

namespace Communication.Communication
{
  /// <summary>
  /// Reaches the address service through a configured Spring API URL, choosing the production or
  /// test URL.
  /// </summary>
  public class TMServersAddressing : ServersAddressing
  {
    private readonly string _springApi;
    private readonly string _springApiTst;

    public TMServersAddressing(string springApiUrl, string springApiTstUlr)
    {
      _springApi = springApiUrl;
      _springApiTst = springApiTstUlr;
      ReloadAddresses();
    }

    protected override AddresingServiceses GetAddressesFromServer()
    {
      try
      {
        // SsoProductionEnv is set to true by the base constructor, so the production URL is used
        // unless a subclass changes it.
        Uri adrCsmAddress = new Uri(SsoProductionEnv ? _springApi : _springApiTst);
        // The base constructor calls this override before the constructor body runs, so both URLs
        // are still null at that point, new Uri throws, and that load returns null; the
        // constructor loads again once the URLs are set.
        return new SSOClient(SsoProductionEnv).GetAddresses(
          GetVersionInfo(),
          adrCsmAddress
        );
      }
      catch (Exception)
      {
        return null;
      }
    }
  }
}
