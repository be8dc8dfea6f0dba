/*
 * Fetches service addresses from an SSO addressing service once, during construction, and keeps
 * them per AddressName for lookup. The constructor calls ReloadAddresses, which gets the address
 * set from GetAddressesFromServer, turns each service entry into a URI string in ConfigureAddress,
 * stores the array through ConfigureAddressesInternal and then raises AddressesChanged for every
 * stored name. GetCurrentAddress and HasAddress read the stored arrays under the same lock that
 * guards writes. Because the constructor already calls them, overrides of GetAddressesFromServer
 * and IgnoreChanging run before a derived class's constructor body.
 */
using Communication.ClientVersion;
using Dalnerix.SSO.Client;
using Dalnerix.SSO.Client.Communication.Responses.SSO;
using NLog;
using Polly;
using Schedules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Communication.Communication
{
    public class GlobalServersAddressing : IGlobalServersAddressing
    {
        #region Public Properties
        /// <summary>
        /// Passed to SSOClient on every attempt in GetAddressesFromServer, so it picks the SSO
        /// environment that addresses come from.
        /// </summary>
        public bool SsoProductionEnv { get; protected set; }

        /// <summary>
        /// Stays false when every server attempt failed, because then nothing is ever stored.
        /// </summary>
        public bool AddressesSet => _addresses.Count > 0;
        #endregion

        #region Public Events
        public event EventHandler<AddressChangeEventArgs> AddressesChanged;
        #endregion

        #region Private fields
        /// <summary>
        /// Holds the URI strings for each name in the order the server listed them; a name only
        /// gets an entry when the server returned a non-empty list for it.
        /// </summary>
        private readonly Dictionary<AddressName, string[]> _addresses = new Dictionary<AddressName, string[]>();

        /// <summary>
        /// Index into the matching _addresses array; it is reset to 0 whenever the array is
        /// replaced and nothing here changes it otherwise, so GetCurrentAddress returns the first
        /// URI.
        /// </summary>
        private readonly Dictionary<AddressName, int> _current = new Dictionary<AddressName, int>();

        private readonly object _operationLock = new object();

        private readonly string _actualServiceName;

        private readonly ILogger _logger;

        public GlobalServersAddressing(ILogger logger)
        {
            _logger = logger;
            _actualServiceName = "ibard";
            // Must be set before ReloadAddresses, because the server call reads it.
            SsoProductionEnv = true;
            ReloadAddresses();
        }
        #endregion

        #region Private methods
        void OnAddressChanged(AddressName name)
        {
            AddressesChanged?.Invoke(this, new AddressChangeEventArgs(name));
        }
        #endregion

        #region Public methods

        public string GetCurrentAddress(AddressName name)
        {
            lock (_operationLock)
            {
                // Throws instead of returning null; callers that cannot be sure a name was
                // configured should check HasAddress first.
                if (!_addresses.ContainsKey(name))
                    throw new InvalidOperationException("No such address name.");

                if (_addresses[name].Length == 0)
                    throw new InvalidOperationException("No addresses for this name.");

                var adr = _addresses[name][_current[name]];
                _logger.Info("{message} {addressType} {address}", "Getting address", name, adr);
                return adr;
            }
        }

        /// <summary>
        /// An override that returns true for a name makes ConfigureAddressesInternal keep that
        /// name's current addresses and index.
        /// </summary>
        public virtual bool IgnoreChanging(AddressName an)
        {
            return false;
        }

        public bool HasAddress(AddressName name)
        {
            lock (_operationLock)
                return _addresses.ContainsKey(name) && _addresses[name].Length != 0;
        }

        #endregion

        #region Private methods

        private void ConfigureAddressesInternal(AddressName name, string[] addresses)
        {
            if (IgnoreChanging(name))
                return;

            lock (_operationLock)
            {
                // An identical array keeps the existing index; a different one replaces the array
                // and restarts at its first entry.
                if (_addresses.ContainsKey(name) && _addresses[name].SequenceEqual(addresses))
                {
                    return;
                }
                _addresses[name] = addresses;
                _current[name] = 0;
            }
        }

        private void ConfigureAddresses(AddresingServiceses addresses)
        {
            ConfigureAddress(AddressName.Csm, addresses.Csm);
            ConfigureAddress(AddressName.Profile, addresses.Profile);
            ConfigureAddress(AddressName.Ws, addresses.Sws);
            ConfigureAddress(AddressName.Rs, addresses.RsyncIbard6);
            ConfigureAddress(AddressName.WWWApi, addresses.Ws);
            ConfigureAddress(AddressName.Sso, addresses.SSO);
            ConfigureAddress(AddressName.SsoApps, addresses.SSOApps);
            ConfigureAddress(AddressName.Es, addresses.Es);
            ConfigureAddress(AddressName.Au, addresses.Au);
            ConfigureAddress(AddressName.PublicApi, addresses.PublicApi);
            ConfigureAddress(AddressName.Downloader, addresses.Downloader);
            ConfigureAddress(AddressName.Uploader, addresses.Uploader);
        }

        private void ReloadAddresses()
        {
            // The lock is held for the whole server call, including retry waits;
            // ConfigureAddressesInternal takes it again on the same thread, which Monitor allows.
            lock (_operationLock)
            {
                var addresses = GetAddressesFromServer();
                // Null means all attempts failed; the dictionary then stays as it was and no
                // configuration runs.
                if (addresses != null)
                {
                    ConfigureAddresses(addresses);
                }
            }
            // Runs outside the lock and raises the event for every stored name, including names
            // whose addresses did not change.
            foreach (KeyValuePair<AddressName, string[]> address in _addresses)
            {
                OnAddressChanged(address.Key);
            }
        }

        private void ConfigureAddress(AddressName addressName, IList<AddresingService> addresses)
        {
            // A null or empty list leaves any entry already stored for that name untouched.
            if (addresses == null || addresses.Count == 0)
                return;

            string[] addressToConfigure = new string[addresses.Count];

            for (int i = 0; i < addresses.Count; i++)
            {
                var adress = addresses[i];
                string uriStr = (adress.Proto != string.Empty ? adress.Proto + "://" : "") +
                                 adress.Host +
                                 (adress.Port != string.Empty ? ":" + adress.Port : "") +
                                 adress.Uri;

                IPHostEntry hostEntry = null;
                try
                {
                    // The lookup only supplies the first resolved IP for the log line; if it
                    // fails, a warning is logged and the URI is still stored.
                    hostEntry = Dns.GetHostEntry(adress.Host);
                }
                catch (Exception ex)
                {
                    _logger.Warn(ex, "{message} {host}", "Error resolving host", adress?.Host);
                }
                try
                {
                    _logger.Info("{message} {addressName} {uri} {IP}", "Address configured", addressName, uriStr, hostEntry?.AddressList?.FirstOrDefault());
                }
                catch (Exception ex)
                {
                    _logger.Warn(ex, "{message}", " Error logging address");
                }
                addressToConfigure[i] = uriStr;
            }
            ConfigureAddressesInternal(addressName, addressToConfigure);
        }

        protected virtual AddresingServiceses GetAddressesFromServer()
        {
            try
            {
                // WaitAndRetry(5) allows the first attempt plus up to five retries, 10 seconds
                // apart, so up to six attempts and about 50 seconds of waiting before the last
                // exception reaches the catch below.
                return Policy
                   .Handle<Exception>()
                   .WaitAndRetry(5, _ => TimeSpan.FromSeconds(10), (ex, timeSpan) =>
                   {
                       _logger.Error(ex, "{message}", "Error getting addresses from server - retry");
                   })
                   .Execute(() =>
                   {
                       var sSOClient = new SSOClient(SsoProductionEnv);
                       var serviceAddressing = sSOClient.GetAddressingService(_actualServiceName);
                       // First() throws when the service list is empty, and that exception is
                       // retried like any other.
                       var ibardService = serviceAddressing.First();
                       // The addressing endpoint URI is built from Proto, Host and Uri only; any
                       // port on the entry is not used.
                       return sSOClient.GetAddresses(GetVersionInfo(), new Uri(ibardService.Proto + "://" + ibardService.Host + ibardService.Uri));
                   });    
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "{message}", "Error getting addresses from server");
                return null;
            }
        }

        /// <summary>
        /// On a non-Windows system Platform and PlatformVersion are null, because
        /// ProductClientVersion leaves them unset there.
        /// </summary>
        protected VersionInfo GetVersionInfo()
        {
            var productClientVersion = new ProductClientVersion();
            return new VersionInfo
            {
                Service = _actualServiceName,
                Platform = productClientVersion.OperatingSystem,
                PlatformVersion = productClientVersion.OperatingSystemVersion,
                PlatformArch = productClientVersion.Architecture,
                AppVersion = productClientVersion.VersionNumber.ToString()
            };
        }
        #endregion
    }
}
