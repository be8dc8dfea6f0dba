/*
 * Collects service addresses from a LoggedServiceAddresses response and keeps them per AddressName
 * as lists that only grow. ConfigureLoggedAddresses pairs each response field with a name, merges
 * its entries under the lock through ConfigureAddress, and raises AddressesChanged outside the
 * lock for each name that gained a new URI. GetCurrentAddress returns the most recently added URI
 * for a name, or null when it has none. Nothing is loaded at construction, and entries are never
 * replaced or removed.
 */
using Communication.ClientVersion;
using Dalnerix.SSO.Client.Communication.Responses.SSO;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using AddresingService = Dalnerix.SSO.Client.Communication.Responses.SSO.AddresingService;

namespace Communication.Communication
{
    public class LoggedServersAddressing : ILoggedServersAddressing
    {
        #region Public Properties
        public bool AddressesSet
        {
            get
            {
                lock (_lock)
                {
                    return _addresses.Count > 0;
                }
            }
        }

        #endregion

        #region Private fields
        /// <summary>
        /// Each list keeps URIs in the order they were first added, without duplicates.
        /// </summary>
        private readonly Dictionary<AddressName, List<string>> _addresses = new Dictionary<AddressName, List<string>>();
        #endregion

        private readonly object _lock = new object();
        #region Private fields
        private readonly ILogger _logger;

        public LoggedServersAddressing(ILogger logger)
        {
            _logger = logger;
        }

        #endregion

        #region Private methods
        void OnAddressChanged(AddressName name)
        {
            AddressesChanged?.Invoke(this, new AddressChangeEventArgs(name));
        }
        #endregion

        public string GetCurrentAddress(AddressName name)
        {
            lock (_lock)
            {
                _addresses.TryGetValue(name, out var res);
                // Example: with ["a", "b"] stored, adding "c" makes this return "c"; adding "a"
                // again changes nothing, so it still returns "c".
                return res?.LastOrDefault();
            }
        }

        #region Public methods

        public void ConfigureLoggedAddresses(PublicApi.Responses.LoggedServiceAddresses addresses)
        {
            // Unlike GlobalServersAddressing, this mapping also covers Events, and Rs comes from
            // the Rsync field.
            Dictionary<AddressName, IList<global::Communication.PublicApi.Responses.LoggedServiceAddress>> addressesToConfigure =
                new Dictionary<AddressName, IList<global::Communication.PublicApi.Responses.LoggedServiceAddress>>()
                {
                    { AddressName.Csm, addresses.Csm },
                    { AddressName.Profile, addresses.Profile },
                    { AddressName.Ws, addresses.Sws },
                    { AddressName.Rs, addresses.Rsync },
                    { AddressName.WWWApi, addresses.Ws },
                    { AddressName.Sso, addresses.SSO },
                    { AddressName.SsoApps, addresses.SSOApps },
                    { AddressName.Es, addresses.Es },
                    { AddressName.Au, addresses.Au },
                    { AddressName.PublicApi, addresses.PublicApi },
                    { AddressName.Downloader, addresses.Downloader },
                    { AddressName.Uploader, addresses.Uploader },
                    { AddressName.Events, addresses.Events }
                };

            foreach (KeyValuePair<AddressName, IList<global::Communication.PublicApi.Responses.LoggedServiceAddress>> address in addressesToConfigure)
            {
                bool configureAddress;
                lock (_lock)
                {
                    // The lock is taken per name and released before the event, so handlers run
                    // without holding it.
                    configureAddress = ConfigureAddress(address.Key, address.Value);
                }
                // The event is raised only when ConfigureAddress added at least one URI for this
                // name; names with nothing new raise nothing.
                if (configureAddress)
                    OnAddressChanged(address.Key);
            }
        }
        #endregion
        #region Private methods
        public event EventHandler<AddressChangeEventArgs> AddressesChanged;

        private bool ConfigureAddress(AddressName name, IEnumerable<global::Communication.PublicApi.Responses.LoggedServiceAddress> addresses)
        {
            bool result = false;
            foreach (var adress in addresses)
            {
                // Built the same way as in GlobalServersAddressing: an empty Proto or Port drops
                // its separator too.
                string uriStr = (adress.Proto != string.Empty ? adress.Proto + "://" : "") +
                                 adress.Host +
                                 (adress.Port != string.Empty ? ":" + adress.Port : "") +
                                 adress.Uri;

                IPHostEntry hostEntry = null;
                try
                {
                    // The resolved address is only used in the log line; a failed lookup is logged
                    // as a warning and the URI is still added.
                    hostEntry = Dns.GetHostEntry(adress.Host);
                }
                catch (Exception ex)
                {
                    _logger.Warn(ex, "{message} {adressHost}", "Error resolving host", adress?.Host);
                }

                try
                {
                    _addresses.TryGetValue(name, out var res);
                    // The list is created on first use, so a name only appears in _addresses once
                    // it has at least one URI, which keeps AddressesSet meaningful.
                    if (res == null)
                    {
                        res = new List<string>();
                        _addresses.Add(name, res);
                    }
                    // A URI already present is skipped, so repeating a response neither duplicates
                    // entries nor reports a change.
                    if (!res.Contains(uriStr))
                    {
                        res.Add(uriStr);
                        _logger.Info("{message} {addressName} {uri} {ip}", "Address configured after authorization", name, uriStr, hostEntry?.AddressList?.FirstOrDefault());
                        // One new URI is enough to make the whole call report a change for this
                        // name.
                        result = true;
                    }
                }
                catch (Exception ex)
                {
                    _logger.Warn(ex, "{message}", "Error logging address");
                }
            }

            return result;
        }
        #endregion
    }
}
