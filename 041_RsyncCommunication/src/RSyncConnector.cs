/*
 * Creates the rsync session objects, all of which share one server endpoint and the current
 * transfer limits. The endpoint comes from the logged-server addressing and is re-parsed under a
 * lock whenever the rsync address changes. Each session gets a creator delegate that reads that
 * endpoint under the same lock when it is called. Limits, configured in kilobytes per second and
 * stored in bytes per second, reach sessions as lambdas over the fields. The end of every session
 * is routed back here to update the shared connection checker.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.RemoteCommunication.Rsync;
using RsyncCommunication.Session;
using Helpers;
using Communication.Communication;
using BackupManagement;
using NLog;

namespace RsyncCommunication {
    public class ThrottledRSyncConnector : IRSyncConnector {
        readonly ITcpClientFactory _tcpClientFactory;
        /// <summary>
        /// Bytes per second; stays 0 unless the settings provide a limit.
        /// </summary>
        int _uploadLimitInBytesPerSecond;
        int _downloadLimitInBytesPerSecond;
        

        readonly object _isRsyncServerAliveLock = new object();
        readonly object _addressesLock = new object();

        readonly ILoggedUserContext _userContext;
        readonly ILoggedServersAddressing _loggedServersAddressing;
        string _tcpHostName;
        string _sslHostName;
        int _rSyncPortNumber;
        private readonly Communication.IUserSessionMaintainer _sessionMaintainer;
        private readonly Lazy<IInternetConnectionChronServant> _rsyncConnectionChecker;

        readonly ThreadSafeEventWrapper<RemoteConnectionStateChangedEventArgs> _remoteConnectionStateChanged = new ThreadSafeEventWrapper<RemoteConnectionStateChangedEventArgs>();
        private readonly ITransferLimitSettings _transferLimitSettings;
        protected readonly ILogger _logger;

        public string Sid { get; }

        public ThrottledRSyncConnector(
            ILoggedUserContext ctx,
            ILoggedServersAddressing loggedServersAddressing,
            Communication.IUserSessionMaintainer sessionMaintainer,
            ISystemInformation systemInformationProvider,
            Lazy<IInternetConnectionChronServant> checker,
            ITransferLimitSettings transferLimitSettings,
            ILogger logger
            ) {
            _logger = logger;
            _rsyncConnectionChecker = checker;
            Sid = systemInformationProvider.GetInfo().DeviceId;
            _tcpClientFactory = new TcpClientFactory();
            _userContext = ctx;
            _sessionMaintainer = sessionMaintainer;
            _loggedServersAddressing = loggedServersAddressing;
            // Subscribing before the initial ChangeAddress means a change raised in between is
            // applied too.
            _loggedServersAddressing.AddressesChanged += AddressesChanged;

            // An address is parsed only when one is already set; otherwise the endpoint fields
            // stay null and 0 until AddressesChanged fires.
            if (_loggedServersAddressing.AddressesSet)
                ChangeAddress();

            _transferLimitSettings = transferLimitSettings;
            _transferLimitSettings.TransferLimitChanged += TransferLimitsChanged;

            if (_transferLimitSettings.IsDownloadLimitSet())
                _downloadLimitInBytesPerSecond = _transferLimitSettings.GetDownloadLimit() * 1024;

            if (_transferLimitSettings.IsUploadLimitSet())
                _uploadLimitInBytesPerSecond = _transferLimitSettings.GetUploadLimit() * 1024;
        }

        private void TransferLimitsChanged(object sender, EventArgs e) {
            // Both limits are refreshed on any settings change, each converted from kilobytes to
            // bytes per second.
            UploadLimitInBytesPerSecond = _transferLimitSettings.GetUploadLimit() * 1024;
            DownloadLimitInBytesPerSecond = _transferLimitSettings.GetDownloadLimit() * 1024;
        }

        private void AddressesChanged(object sender, AddressChangeEventArgs args) {
            // Only a change of the rsync address matters here; other address kinds are ignored.
            if(args.AddressName == AddressName.Rs) {
                ChangeAddress();
            }
        }

        /// <summary>
        /// Leaves the user context, the connection checker and the transfer-limit settings null and
        /// both limits at 0. Sessions then fall back to this logger, and the end-of-session handler
        /// skips the checker.
        /// </summary>
        public ThrottledRSyncConnector(string sid, ITcpClientFactory tcpClientFactory, ILoggedServersAddressing loggedServersAddressing, Communication.IUserSessionMaintainer sessionMaintainer, ILogger logger) {
            Sid = sid;
            _tcpClientFactory = tcpClientFactory;
            _sessionMaintainer = sessionMaintainer;
            _loggedServersAddressing = loggedServersAddressing;
            _logger = logger;
            _loggedServersAddressing.AddressesChanged += AddressesChanged;
            if (_loggedServersAddressing.AddressesSet)
                ChangeAddress();
        }

        #region Rsync functions

        public void ChangeAddress() {
            // The lock keeps the host names and the port consistent with each other for
            // DefaultEndPointCreator, which reads them under the same lock.
            lock(_addressesLock) {
                string address = _loggedServersAddressing.GetCurrentAddress(AddressName.Rs);
                // Expects name:port, where the part before the colon becomes the host name and the
                // part after it the port; Int32.Parse throws if the port is not a number.
                string[] addressParts = address.Split(':');
                _sslHostName = addressParts[0];
                _rSyncPortNumber = Int32.Parse(addressParts[1]);
                IPAddress ip;
                // An IP literal is used as is. A host name is resolved through DNS and the first
                // returned address becomes the TCP host, while the name stays in _sslHostName.
                if(IPAddress.TryParse(_sslHostName, out ip)) {
                    _tcpHostName = _sslHostName;
                } else {
                    try {
                        IPHostEntry iPHostEntry = Dns.GetHostEntry(_sslHostName);
                        _tcpHostName = iPHostEntry.AddressList[0].ToString();
                    } catch(Exception ex) {
                        // If resolution fails, the name itself is used as the TCP host and the
                        // failure is only logged as a warning.
                        _tcpHostName = _sslHostName;
                        _logger.Warn(ex);
                    }
                }
                _logger.Info("{message},{sslHostName}, {rSyncPortNumber}", "RSync adress", _sslHostName, _rSyncPortNumber);
            }
        }

        IPEndPointCreator DefaultEndPointCreator {
            get {
                // Each call of the returned delegate builds a new endpoint from the fields at that
                // moment, so an endpoint created after an address change carries the new address.
                return () => {
                    lock(_addressesLock) {
                        return new RSyncEndPoint(_tcpHostName, _sslHostName, _rSyncPortNumber);
                    }
                };
            }
        }

        public int UploadLimitInBytesPerSecond {
            set { _uploadLimitInBytesPerSecond = value; }
        }

        public int DownloadLimitInBytesPerSecond {
            set { _downloadLimitInBytesPerSecond = value; }
        }

        public IRemoteActionSession CreateIBardDownloadRSyncSession() {
            // The limits are passed as lambdas over the fields, so each call returns the current
            // limit rather than the value at creation. The session logger is the user's when a
            // user context exists, otherwise this connector's.
            var val = new DownloadSingleCommandRSyncSession(_userContext, _sessionMaintainer, DefaultEndPointCreator, _tcpClientFactory, () => _uploadLimitInBytesPerSecond, () => _downloadLimitInBytesPerSecond, _userContext?.GetLogger() ?? _logger);
            // The end of every session is reported to session_RemoteConnectionEnded, which keeps
            // the shared connection checker in step.
            val.RemoteActionEnded += session_RemoteConnectionEnded;
            return val;
        }

        public IRemoteActionSession CreateIBardUploadRSyncSession() {
            var val = new UploadSingleCommandRSyncSession(_userContext, _sessionMaintainer, DefaultEndPointCreator, _tcpClientFactory, () => _uploadLimitInBytesPerSecond, () => _downloadLimitInBytesPerSecond, _userContext?.GetLogger() ?? _logger);
            val.RemoteActionEnded += session_RemoteConnectionEnded;
            return val;
        }

        public IRemoteActionSession CreateNoTimeoutSingleActionSession() {
            var val = new NoTimeoutSingleCommandRSyncSession(_userContext, _sessionMaintainer, DefaultEndPointCreator, _tcpClientFactory, () => _uploadLimitInBytesPerSecond, () => _downloadLimitInBytesPerSecond, _userContext?.GetLogger() ?? _logger);
            val.RemoteActionEnded += session_RemoteConnectionEnded;
            return val;
        }
        public IRemoteActionSession CreateSingleActionSession() {
            // Builds the same session type as CreateIBardDownloadRSyncSession.
            var val = new DownloadSingleCommandRSyncSession(_userContext, _sessionMaintainer, DefaultEndPointCreator, _tcpClientFactory, () => _uploadLimitInBytesPerSecond, () => _downloadLimitInBytesPerSecond,  _userContext?.GetLogger() ?? _logger);
            val.RemoteActionEnded += session_RemoteConnectionEnded;
            return val;
        }

        public IGetFileChunkRSyncSession CreateDefaultGetFileChunkRSyncSession(IFileSystemHandle transferredItemHandle, uint transferId, IStreamDecoratorProviderFactory factory) {
            // The stream decorator provider is chosen by the encryption setting of the transferred
            // element.
            var provider = factory.GetProvider(transferredItemHandle.GetElement().Encryption);
            var val = new GetFileChunkRSyncSession(_userContext, _sessionMaintainer, DefaultEndPointCreator, transferredItemHandle, transferId, provider, _tcpClientFactory, () => _uploadLimitInBytesPerSecond, () => _downloadLimitInBytesPerSecond, _userContext?.GetLogger() ?? _logger);
            val.RemoteActionEnded += session_RemoteConnectionEnded;
            return val;
        }

        public IPingRSyncSession CreatePingSession() {
            var val = new PingRSyncSession(_userContext, _sessionMaintainer, DefaultEndPointCreator, _tcpClientFactory, () => _uploadLimitInBytesPerSecond, () => _downloadLimitInBytesPerSecond, _userContext?.GetLogger() ?? _logger);
            val.RemoteActionEnded += session_RemoteConnectionEnded;
            return val;
        }

        public event EventHandler<RemoteConnectionStateChangedEventArgs> RemoteConnectionStateChanged {
            add { _remoteConnectionStateChanged.AddHandler(value); }
            remove { _remoteConnectionStateChanged.RemoveHandler(value); }
        }

        protected virtual void OnRemoteConnectionStateChanged(RemoteConnectionStateChangedEventArgs e) {
            _remoteConnectionStateChanged.Raise(this, e);
        }

        void session_RemoteConnectionEnded(object sender, RemoteActionEndedEventArgs e) {
            if (e == null) {
                throw new ArgumentNullException(nameof(e));
            }

            // The lock serialises end events from concurrent sessions so that the
            // compare-and-inform on the checker is not interleaved.
            lock (_isRsyncServerAliveLock) {
                // Sessions ended by a user decision are ignored and leave the checker untouched.
                if (e.UserDecision) {
                    return;
                }
                // The checker is informed only when its state differs from what the session saw.
                // For example, if it reports connected and the session found the host dead, the
                // inner exception is logged and the state is switched. Reading Value creates the
                // lazy checker on first use.
                if (_rsyncConnectionChecker != null && !(_rsyncConnectionChecker.Value.IsRsyncConnected==e.IsRemoteHostAlive)
                ) {
                    if (e.InnerException != null) {
                        _logger.Error(e.InnerException);
                    }
                    _rsyncConnectionChecker.Value.InformConnectionChanged(e.IsRemoteHostAlive);
                }
            }
        }

        #endregion
        public IRemoteActionSession CreateReportProgressSession() {
            var val = new ReportProgressRSyncSession(_userContext, _sessionMaintainer, DefaultEndPointCreator, _tcpClientFactory, () => _uploadLimitInBytesPerSecond, () => _downloadLimitInBytesPerSecond, _userContext?.GetLogger() ?? _logger);
            val.RemoteActionEnded += session_RemoteConnectionEnded;
            return val;
        }
    }

    public class RSyncEndPoint {

        /// <summary>
        /// TcpHostName is the resolved address text, or the name itself when an IP was configured
        /// or resolution failed; SslHostName is always the configured host part.
        /// </summary>
        public RSyncEndPoint(string tcpHostName, string sslHostName, int port) {
            TcpHostName = tcpHostName;
            SslHostName = sslHostName;
            Port = port;
        }

        public string TcpHostName { get; private set; }
        public int Port { get; private set; }
        public string SslHostName { get; private set; }
    }
}
