/*
 * Keeps, for each address name, an array of server URLs and the index of the current one, loaded
 * from an SSO addressing service when the object is built and on ReloadAddresses.
 * GetCurrentAddress returns the entry at that index, and NextAddress advances it with wrap-around
 * so callers can rotate to another server. Lookup, rotation and replacement of a list happen under
 * one lock. AddressesChanged is raised for a name after ConfigureAddresses, and for every stored
 * name after a reload. Subclasses can change the source through GetAddressesFromServer and can
 * protect names through IgnoreChanging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Communication.ClientVersion;
using Dalnerix.SSO.Client;
using Dalnerix.SSO.Client.Communication.Responses.SSO;

namespace Communication.Communication
{
  public class ServersAddressing : IServersAddressing
  {
    /// <summary>
    /// Holds one index in _current for each key here, because ConfigureAddressesInternal writes
    /// both dictionaries together.
    /// </summary>
    private readonly Dictionary<AddressName, string[]> _addresses = new Dictionary<AddressName, string[]>();
    private readonly Dictionary<AddressName, int> _current = new Dictionary<AddressName, int>();
    private readonly object _operationLock = new object();
    private readonly string _actualServiceName = "ibard";

    public bool SsoProductionEnv { get; protected set; }
    /// <summary>
    /// This is true as soon as any name is stored, even if its array is empty.
    /// </summary>
    public bool AddressesSet => _addresses.Count > 0;

    public ServersAddressing()
    {

      _actualServiceName = "ibard";
      // Set before ReloadAddresses, because GetAddressesFromServer uses it to choose the SSO
      // environment.
      SsoProductionEnv = true;
      // GetAddressesFromServer is virtual, so a subclass override runs here before the subclass
      // constructor body.
      ReloadAddresses();
    }

    public event EventHandler<AddressChangeEventArgs> AddressesChanged;

    private void OnAddressChanged(AddressName name)
    {
      AddressesChanged?.Invoke(this, new AddressChangeEventArgs(name));
    }

    public string GetCurrentAddress(AddressName name)
    {
      lock (_operationLock)
      {
        if (!_addresses.ContainsKey(name))
        {
          throw new InvalidOperationException("No such address name.");
        }

        if (_addresses[name].Length == 0)
        {
          throw new InvalidOperationException("No addresses for this name.");
        }

        // The index stays in range because it is reset to 0 when the array is replaced and wraps
        // in NextAddress.
        return _addresses[name][_current[name]];
      }
    }

    /// <summary>
    /// Returning true for a name makes ConfigureAddressesInternal skip it, so neither public
    /// configuration nor a reload changes its list.
    /// </summary>
    public virtual bool IgnoreChanging(AddressName an)
    {
      return false;
    }

    public bool HasAddress(AddressName name)
    {
      lock (_operationLock)
      {
        return _addresses.ContainsKey(name) && _addresses[name].Length != 0;
      }
    }

    public string NextAddress(AddressName name)
    {
      lock (_operationLock)
      {
        if (!_addresses.ContainsKey(name))
        {
          throw new InvalidOperationException("No such address name.");
        }

        if (_addresses[name].Length == 0)
        {
          throw new InvalidOperationException("No addresses for this name.");
        }

        // With three addresses, index 2 becomes 3, which equals Length, so it goes back to 0.
        _current[name]++;
        if (_current[name] == _addresses[name].Length)
        {
          _current[name] = 0;
        }

        // The lock is reentrant, so this nested call on the same thread does not block.
        return GetCurrentAddress(name);
      }
    }

    public void ConfigureAddresses(AddressName name, string[] addresses)
    {
      ConfigureAddressesInternal(name, addresses);
      // The event fires even when the list was ignored or unchanged.
      OnAddressChanged(name);
    }

    private void ConfigureAddressesInternal(AddressName name, string[] addresses)
    {
      if (IgnoreChanging(name))
      {
        return;
      }

      lock (_operationLock)
      {
        // An identical list keeps the current index, so a rotated position survives a reload with
        // the same servers; a different list starts again at the first entry.
        if (_addresses.ContainsKey(name) && _addresses[name].SequenceEqual(addresses))
        {
          return;
        }

        _addresses[name] = addresses;
        _current[name] = 0;
      }
    }

    /// <summary>
    /// Maps the response fields to address names. Note that Sws feeds Ws and Ws feeds WWWApi.
    /// </summary>
    private void ConfigureAddresses(AddresingServiceses addresses)
    {
      ConfigureAddress(AddressName.Csm, addresses.Csm);
      ConfigureAddress(AddressName.Profile, addresses.Profile);
      ConfigureAddress(AddressName.Ws, addresses.Sws);
      ConfigureAddress(AddressName.Rs, addresses.Rsync);
      ConfigureAddress(AddressName.WWWApi, addresses.Ws);
      ConfigureAddress(AddressName.Sso, addresses.SSO);
      ConfigureAddress(AddressName.SsoApps, addresses.SSOApps);
      ConfigureAddress(AddressName.Es, addresses.Es);
      ConfigureAddress(AddressName.Au, addresses.Au);
      ConfigureAddress(AddressName.PublicApi, addresses.PublicApi);
      ConfigureAddress(AddressName.Downloader, addresses.Downloader);
    }

    public void ReloadAddresses()
    {
      lock (_operationLock)
      {
        // A null result leaves every stored list as it was.
        AddresingServiceses addresses = GetAddressesFromServer();

        if (addresses != null)
        {
          ConfigureAddresses(addresses);
        }
      }

      // Runs outside the lock and raises the event for every stored name, whether or not it
      // changed.
      foreach (KeyValuePair<AddressName, string[]> keyValuePair in _addresses)
      {
        OnAddressChanged(keyValuePair.Key);
      }
    }



    private void ConfigureAddress(AddressName addressName, IList<AddresingService> addresses)
    {
      // A missing or empty list in the response keeps the name's previous addresses.
      if (addresses == null || addresses.Count == 0)
      {
        return;
      }

      string[] resultTable = new string[addresses.Count];

      for (int i = 0; i < addresses.Count; i++)
      {
        AddresingService addr = addresses[i];

        string uriStr = (addr.Proto != string.Empty ? addr.Proto + "://" : "") + addr.Host +
                   (addr.Port != string.Empty ? ":" + addr.Port : "") + addr.Uri;

        try
        {
          Dns.GetHostEntry(addr.Host);
        }
        catch (Exception)
        {
        }

        resultTable[i] = uriStr;
      }

      ConfigureAddressesInternal(addressName, resultTable);
    }

    /// <summary>
    /// The first addressing entry for the service name gives the base URL of the address server,
    /// without a port. The full address set is then requested along with version info. Any
    /// exception yields null.
    /// </summary>
    protected virtual AddresingServiceses GetAddressesFromServer()
    {
      try
      {
        SSOClient sSOClient = new SSOClient(SsoProductionEnv);
        AddresingService ibardService =
          sSOClient.GetAddressingService(_actualServiceName).First();

        Uri adrCsmAddress = new Uri(ibardService.Proto + "://" + ibardService.Host + ibardService.Uri);
        return sSOClient.GetAddresses(GetVersionInfo(), adrCsmAddress);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Describes this client to the address server using the service name and the local platform,
    /// architecture and app version.
    /// </summary>
    protected VersionInfo GetVersionInfo()
    {
      ProductClientVersion productOsInfo = new ProductClientVersion();

      return new VersionInfo
      {
        Service = _actualServiceName, Platform = productOsInfo.OperatingSystem,
        PlatformVersion = productOsInfo.OperatingSystemVersion, PlatformArch = productOsInfo.Architecture, AppVersion = productOsInfo.VersionNumber.ToString()
      };
    }
  }
}
