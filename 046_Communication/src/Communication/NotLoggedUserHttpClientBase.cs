/*
 * Base for clients that call servers without a user session, so no cookie is involved. It keeps
 * one base address for the given AddressName from global addressing and rebuilds it under a lock
 * when AddressesChanged reports that name.
 */
using Newtonsoft.Json;
using CoreStructure.Communication;
using CoreStructure.Serialization;
using NLog;
using System;
using System.Net.Http;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;
using Communication.Communication;

namespace Communication
{
    public abstract class NotLoggedUserHttpClientBase
    {
        /// <summary>
        /// Same string as the logged-in client's default name, so both use the same named
        /// HttpClient setup.
        /// </summary>
        public static readonly string DEFAULT_HTTP_CLIENT_NAME = "LoggedUserHttpClientBase_DefaultHttpClientName";
        private readonly IHttpClientFactory _clientFactory;
        private readonly IGlobalServersAddressing _globalServerAddressing;
        private readonly AddressName _addressName;
        private readonly ILogger _logger;

        private readonly object _lock = new object();
        private Uri _baseAddr;

        protected Uri BaseAddr
        {
            get { lock (_lock) return _baseAddr; }
            set { lock (_lock) _baseAddr = value; }
        }

        protected virtual string BaseAddressPath => "/api/v1/";

        public NotLoggedUserHttpClientBase(IHttpClientFactory clientFactory, IGlobalServersAddressing globalServerAddressing, AddressName addressName, ILogger logger)
        {
            _clientFactory = clientFactory;
            _globalServerAddressing = globalServerAddressing;
            _addressName = addressName;
            _logger = logger;

            // Unlike the logged-in client, there is no empty check here. A null current address
            // makes EndsWith throw NullReferenceException in the constructor.
            BaseAddr = BuildBaseAddr(_globalServerAddressing.GetCurrentAddress(addressName));

            _globalServerAddressing.AddressesChanged += (_, args) =>
            {
                if (args.AddressName == _addressName)
                {
                    BaseAddr = BuildBaseAddr(_globalServerAddressing.GetCurrentAddress(_addressName));
                }
            };
        }

        protected virtual HttpClient GetHttpClient()
        {
            return _clientFactory.CreateClient(DEFAULT_HTTP_CLIENT_NAME);
        }

        /// <summary>
        /// With a trailing slash the address is used as is; otherwise the leading "/" of
        /// BaseAddressPath replaces any existing path.
        /// </summary>
        private Uri BuildBaseAddr(string currentAddress)
        {
            return currentAddress.EndsWith("/") ? new Uri(currentAddress) : new Uri(new Uri(currentAddress), BaseAddressPath);
        }
    }
}
