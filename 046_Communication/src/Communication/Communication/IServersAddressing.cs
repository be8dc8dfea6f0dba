/*
 * Keeps a rotating list of server addresses for each address name, supports reloading them, and
 * reports changes through an event.
 */
using System;

namespace Communication.Communication
{
  public interface IServersAddressing
  {
    string GetCurrentAddress(AddressName name);
    string NextAddress(AddressName name);
    void ConfigureAddresses(AddressName name, string[] addresses);
    bool SsoProductionEnv { get; }
    bool AddressesSet { get; }
    void ReloadAddresses();
    bool HasAddress(AddressName name);
    event EventHandler<AddressChangeEventArgs> AddressesChanged;
  }
}
