/*
 * Manages one TLS connection to the rsync server and the protocol steps that every session kind
 * shares. Connect builds a chain of TcpClient, SslStream and ThrottledStream, topped by a package
 * stream that CreatePackageStream chooses. Authenticate then sends the protocol version and the
 * local session id. Subclasses run their exchanges through RunWithExceptionTranslation, which maps
 * server error codes and socket failures to this library's exceptions and raises RemoteActionEnded
 * on success and on failure. Break, Pause, Stop and Dispose tear the connection down, and the
 * _userStoppedSession flag decides whether a later I/O failure is reported as a user cancel or a
 * lost connection.
 */
using Communication;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RsyncCommunication.Exceptions;
using RsyncCommunication.TransferRates;
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;

using NLog;
using CoreStructure;
using ErrorInfoPackage = RSyncLib.DataPackages.ErrorInfoPackage;
using AuthenticationException = RsyncCommunication.Exceptions.AuthenticationException;

namespace RsyncCommunication.Session
{
    /// <summary>
    /// Class is responsible for communication with rsync server according to rsync data transfer protocol.
    /// It provides methods to call different remote tasks.
    /// </summary>
    internal abstract class RSyncSession : INetworkSession, ITransferRate
    {
        /// <summary>
        /// Shared by all sessions and passed to every SslStream created in Connect; it decides
        /// whether the server certificate is accepted.
        /// </summary>
        private static readonly RemoteCertificateValidationCallback certificateValidation = CertificateValidator.Validate;

        /// <summary>
        /// Sent by SendProtocolVersion, both from Authenticate and directly by the ping session
        /// that skips authentication.
        /// </summary>
        private const ushort ProtocolVersion = 14;
        /// <summary>
        /// Lambda type run by RunWithExceptionTranslation; its value is passed through, and callers
        /// that need none return true.
        /// </summary>
        protected delegate T ExceptionThrowingCode<T>();

        protected readonly ILoggedUserContext _userContext;
        private readonly IPEndPointCreator _serverConnectionPointCreator;

        private readonly ITcpClientFactory _tcpFactory;
        /// <summary>
        /// Replaced on every Connect; the previous client and SSL stream are disposed first.
        /// </summary>
        private TcpClient _tcpClient;
        private SslStream _sslStream;
        private ThrottledStream _throttledStream;
        /// <summary>
        /// Set by Dispose and by Connect while it replaces the client, cleared once a new client
        /// exists; while true, Break does nothing.
        /// </summary>
        private bool _socketDisposed;
        /// <summary>
        /// Set by Pause and Stop and cleared by Resume; while true, socket-level I/O failures are
        /// rethrown as UserCanceledException rather than ConnectionLostException.
        /// </summary>
        private bool _userStoppedSession;
        /// <summary>
        /// Passed to AuthenticateAsClient, so the handshake only succeeds with TLS 1.0, 1.1 or 1.2.
        /// </summary>
        private const SslProtocols AllowedSSLVersions = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;

        /// <summary>
        /// Package stream on top of the throttled TLS stream; null before the first Connect and set
        /// to null again by Break.
        /// </summary>
        public PackageOrientedStream BaseStream { get; protected set; }

        /// <summary>
        /// The + binds before ??, so before Connect both operands are null, their sum is null and 0
        /// is returned; otherwise 12.5 read plus 3 write gives 15.5.
        /// </summary>
        public float KilobytesPerSecond => _throttledStream?.ReadTransferRate.KilobytesPerSecond 
                                            + _throttledStream?.WriteTransferRate.KilobytesPerSecond
                                            ?? 0;

        /// <summary>
        /// Handed to each ThrottledStream created by Connect.
        /// </summary>
        private TransferLimitDelegate _uploadBytesLimit;
        private TransferLimitDelegate _downloadBytesLimit;

        /// <summary>
        /// Set by Pause, Resume and Stop; SingleActionRSyncSession skips connecting while it is
        /// true.
        /// </summary>
        public bool TransferIsStopped { get; protected set; }

        /// <summary>
        /// Timeouts in milliseconds (60,000 send, 1,200,000 receive) are applied to each TcpClient
        /// in Connect, so subclasses must change them before connecting.
        /// </summary>
        protected int _sendTimeout = (int)TimeSpan.FromMinutes(1).TotalMilliseconds;
        protected int _receiveTimeout = (int)TimeSpan.FromMinutes(20).TotalMilliseconds;
        private IUserSessionMaintainer _userSessionMaintainer;

        public delegate int TransferLimitDelegate();

        /// <summary>
        /// Occurs when some remote operation ends
        /// </summary>
        public event EventHandler<RemoteActionEndedEventArgs> RemoteActionEnded
        {
            add { _remoteActionEnded.AddHandler(value); }
            remove { _remoteActionEnded.RemoveHandler(value); }
        }

        private readonly ThreadSafeEventWrapper<RemoteActionEndedEventArgs> _remoteActionEnded = new ThreadSafeEventWrapper<RemoteActionEndedEventArgs>();
        protected readonly ILogger _logger;

        /// <summary>
        /// RSyncSession constructor.
        /// Call Connect method to create connection to RSync server.
        /// </summary>
        /// <param name="userContext">User info.</param>
        /// <param name="serverConnectionPointCreator">Describes existing rsync server to use.</param>
        protected RSyncSession(ILoggedUserContext userContext, IUserSessionMaintainer sessionMaintainer,
            IPEndPointCreator serverConnectionPointCreator, 
            ITcpClientFactory tcpFactory,
            TransferLimitDelegate uploadBytesLimit, 
            TransferLimitDelegate downloadBytesLimit,
            ILogger logger)
        {
            // Only the endpoint creator is checked; the other dependencies are stored as given.
            if (serverConnectionPointCreator == null)
            {
                throw new ArgumentNullException("serverConnectionPoint");
            }

            _userSessionMaintainer = sessionMaintainer;
            _serverConnectionPointCreator = serverConnectionPointCreator;
            _socketDisposed = false;
            _userStoppedSession = false;
            _tcpFactory = tcpFactory;
            _downloadBytesLimit = downloadBytesLimit;
            _logger = logger;
            _uploadBytesLimit = uploadBytesLimit;
            _userContext = userContext;
        }

        /// <summary>
        /// Initializes rsync protocol session.
        /// </summary>
        protected void Connect()
        {
            // The whole reconnect runs inside RunWithExceptionTranslation, so a
            // ConnectionOpeningException raised below reaches callers as ConnectionLostException.
            RunWithExceptionTranslation(() =>
            {
                // Any earlier connection is torn down first, which lets Authenticate call Connect
                // again to get a fresh connection on the same session object.
                _sslStream?.Dispose();

                if (_tcpClient != null)
                {
                    _tcpClient.Dispose();
                    _socketDisposed = true;
                }

                // The endpoint is obtained anew on every connect.
                RSyncEndPoint connectionPoint = _serverConnectionPointCreator();

                // Client creation, timeout setup and the TLS handshake are wrapped, so any failure
                // among them becomes ConnectionOpeningException.
                try
                {
                    _tcpClient = _tcpFactory.CreateTcpClient(connectionPoint.TcpHostName, connectionPoint.Port);
                    _tcpClient.SendTimeout = _sendTimeout;
                    _tcpClient.ReceiveTimeout = _receiveTimeout;

                    _socketDisposed = false;
                    _sslStream = new SslStream(_tcpClient.GetStream(), false, certificateValidation);

                    // No client certificates are sent and revocation is not checked; the server
                    // certificate is judged by certificateValidation.
                    _sslStream.AuthenticateAsClient(connectionPoint.SslHostName, null, AllowedSSLVersions, false);
                }
                catch (Exception X)
                {
                    throw new ConnectionOpeningException(X);
                }

                // Throttling sits between the package stream and TLS, so limits and rate counters
                // apply to data written to and read from the SSL stream.
                _throttledStream = new ThrottledStream(_sslStream, _uploadBytesLimit, _downloadBytesLimit);
                
                // Hook that lets subclasses pick the package stream type; the upload and ping
                // sessions need UploadPackageOrientedStream.
                CreatePackageStream(this._throttledStream);
            
                return true;
            });
        }


        /// <summary>
        /// Default package stream, used unless a subclass overrides this.
        /// </summary>
        protected virtual void CreatePackageStream(Stream baseStream)
        {
            BaseStream = new PackageOrientedStream(baseStream);
        }

        /// <summary>
        /// Sends rsync protocol version number to connected rsync server.
        /// Exception is thrown if rsync server is not supporting required rsync protocol version.
        /// </summary>
        protected void SendProtocolVersion()
        {
            BaseStream.SendProtocolVersion(ProtocolVersion);
        }


        /// <summary>
        /// Performes authentication rsync protocol task. This method should be called 
        /// before any remote action.
        /// Exceptions are thrown in authentication fails.
        /// </summary>
        protected void Authenticate()
        {
            // Must follow Connect, because it begins by sending the protocol version on the fresh
            // stream.
            this.RunWithExceptionTranslation(() =>
            {
                SendProtocolVersion();

                // The server checks the local session id held by the session maintainer.
                BaseStream.SendPackage(new SessionAuthenticationDataPackage(_userSessionMaintainer.LocalSessionId));
                try
                {
                    OperationSuccessfulPackage op = new OperationSuccessfulPackage(BaseStream.ReadPackage());

                }
                catch (RSyncLib.Exceptions.ErrorPackageRecievedException X)
                {
                    // Only an authentication failure is retried, and only once: a second rejection
                    // after renewal propagates out of the lambda and is translated to
                    // AuthenticationException.
                    if (X.RecievedPackage.ErrorCode == ErrorCodes.AuthenticationFailed)
                    {
                        //każdy inny kod błędu wynika gdzieś indziej, nie jest to problem sesji
                        _userSessionMaintainer.RenewLocalSession();

                        //połączenie musi być utworzone od nowa, bo nie wiadomo, w jakim stanie jest protokół, lokalna sesja została na nowo uzyskana

                        Connect(); //nie powtarzam całej metody base.Connect, bo wtedy powstałaby rekurencja - podmienimy połączenie w obiekcie sesji a resztę ustawień pozostawimy bez zmian
                        SendProtocolVersion(); //wysyłamy wersję protokołu, bo aktualnie protokół jest w oczekiwaniu na tę ramkę danych
                        BaseStream.SendPackage(new SessionAuthenticationDataPackage(_userSessionMaintainer.LocalSessionId)); //ponawiam autoryzację za pomocą nowego identyfikatora                   
                        OperationSuccessfulPackage op = new OperationSuccessfulPackage(BaseStream.ReadPackage());
                    }
                    else
                    {
                        // Other error codes go to the outer translation unchanged.
                        throw;
                    }
                }

                return true;
            });
        }

        /// <summary>
        /// Runs one protocol exchange. On success it raises RemoteActionEnded with default
        /// arguments and returns the value. On failure it raises the event with the cause before
        /// throwing a translated or the original exception. Exceptions thrown by the inner catches
        /// also reach the outer catches, so a socket error raises the event once in the
        /// SocketException branch and once more in the outer ConnectionLostException branch.
        /// </summary>
        protected T RunWithExceptionTranslation<T>(ExceptionThrowingCode<T> exceptionThrowingCode)
        {
            try
            {
                try
                {
                    T returnedValue = exceptionThrowingCode();
                    OnRemoteActionEnded(new RemoteActionEndedEventArgs());
                    return returnedValue;
                }
                catch (RSyncLib.Exceptions.ErrorPackageRecievedException X)
                {
                    // Each server error code maps to one exception type; some codes share a type,
                    // such as file and folder locks.
                    ErrorInfoPackage pkg = X.RecievedPackage;

                    System.Exception ExceptionToThrow = null;
                    switch (pkg.ErrorCode)
                    {
                        case ErrorCodes.AuthenticationFailed:
                            ExceptionToThrow = new AuthenticationException(X);
                            break;

                        case ErrorCodes.AuthorizationFailed:
                            ExceptionToThrow = new AuthorizationException(X);
                            break;

                        case ErrorCodes.OperationNotPermitted:
                            ExceptionToThrow = new OperationNotPermittedException(X);
                            break;

                        case ErrorCodes.FileLocked:
                        case ErrorCodes.FolderLocked:
                            ExceptionToThrow = new FileLockedException(X);
                            break;

                        case ErrorCodes.FileAccessDenied:
                            ExceptionToThrow = new FileAccessDeniedException(X);
                            break;

                        case ErrorCodes.QuotaExceeded:
                            ExceptionToThrow = new QuotaExceededException(X);
                            break;

                        case ErrorCodes.FileNotFound:
                            ExceptionToThrow = new FileNotFoundOnStorageException(X);
                            break;

                        case ErrorCodes.FileVersionNotFound:
                            ExceptionToThrow = new FileVersionNotFoundException(X);
                            break;

                        case ErrorCodes.FileAlreadyExists:
                            ExceptionToThrow = new FileAlreadyExistsException(X);
                            break;
                        case ErrorCodes.AccountExpired:
                            ExceptionToThrow = new AccountExpiredException(X);
                            break;

                        case ErrorCodes.CannotShareSynchronizedFile:
                            ExceptionToThrow = new ConcurrentSharingAndSynchronizationException(X);
                            break;

                        case ErrorCodes.FileSizeExceeded:
                        case ErrorCodes.TransferLimitExceeded:
                            ExceptionToThrow = new FileSizeExceededException(X);
                            break;

                        case ErrorCodes.CannotShareToSelf:
                            ExceptionToThrow = new CannotShareToSelfException(X);
                            break;

                        case ErrorCodes.CannotShareTwoFilesWithEqualNameToOneUser:
                            ExceptionToThrow = new CannotShareTwoFilesWithEqualNameToOneUserException(X);
                            break;

                        case ErrorCodes.FileUnderVersionControl:
                            ExceptionToThrow = new FileIsUnderVersionControlException(X);
                            break;

                        case ErrorCodes.DatabaseBackupNotFound:
                            ExceptionToThrow = new DatabaseBackupInfoNotFoundException(X);
                            break;

                        case ErrorCodes.ScheduleNotFound:
                            ExceptionToThrow = new ScheduleNotFoundException(X);
                            break;

                        case ErrorCodes.RecursiveDeleteNotSupported:
                            ExceptionToThrow = new RecursiveDeleteNotSupportedException(X);
                            break;

                        case ErrorCodes.FileRevisionMismatch:
                            ExceptionToThrow = new FileRevisionMismatchException(X);
                            break;

                        case ErrorCodes.FileHashInconsistent:
                            ExceptionToThrow = new FileHashInconsistentException(X);
                            break;
               
                        case ErrorCodes.DatabaseBackupsNumberExceeded:
                            ExceptionToThrow = new DatabaseBackupsNumberExceededException(X);
                            break;

                        case ErrorCodes.SynchronizationRootAlreadyExists:
                            ExceptionToThrow = new SynchronizationRootAlreadyExistsException(X);
                            break;

                        default:
                            // A code that ErrorCodes defines but that is not listed above becomes
                            // RSyncServerInternalException; a number outside the enum becomes
                            // UnknownServerErrorCodeException.
                            if (Enum.IsDefined(typeof(ErrorCodes), pkg.ErrorCode))
                            {
                                ExceptionToThrow = new RSyncServerInternalException(X);
                            }
                            else
                            {
                                ExceptionToThrow = new UnknownServerErrorCodeException(X);
                            }
                            break;
                    }

                    var RemoteHostAlive = false;
                    var UserDecision = true;

                    // Listeners hear of the failure before the exception leaves this method.
                    OnRemoteActionEnded(new RemoteActionEndedEventArgs(ExceptionToThrow, RemoteHostAlive, UserDecision));

                    throw ExceptionToThrow;
                }
                catch (DownloadedFileDeletionException X)
                {
                    // The host counts as unreachable when the deletion was caused by a socket
                    // error, an unexpected stream end or a failed connection open; any other cause
                    // counts as alive.
                    bool remoteHostAlive = !(X.DeletionCauseException is SocketException || X.DeletionCauseException is RSyncLib.Exceptions.StreamEndedUnexpectedlyException || X.DeletionCauseException is ConnectionOpeningException);
                    OnRemoteActionEnded(new RemoteActionEndedEventArgs(X.DeletionCauseException, _userStoppedSession, remoteHostAlive));

                    throw;
                }
                catch (IOException X)
                {
                    // A SocketException inside the IOException means the transport failed; if the
                    // user stopped the session, the failure is reported as a cancel instead.
                    if (X.InnerException is SocketException)
                    {
                        OnRemoteActionEnded(new RemoteActionEndedEventArgs(X, _userStoppedSession, false));

                        if (_userStoppedSession) throw new UserCanceledException(X);

                        throw new ConnectionLostException(X);
                    }
                    else
                    {
                        // Other I/O errors keep their type unless the user stopped the session.
                        OnRemoteActionEnded(new RemoteActionEndedEventArgs(X, _userStoppedSession, true));

                        if (_userStoppedSession) throw new UserCanceledException(X);

                        throw;
                    }
                }
                
                catch (SocketException X)
                {
                    // Bare socket errors, unexpected stream ends and failed connection opens are
                    // all reported as ConnectionLostException.
                    OnRemoteActionEnded(new RemoteActionEndedEventArgs(X, _userStoppedSession, false));
                    throw new ConnectionLostException(X);
                }
                catch (RSyncLib.Exceptions.StreamEndedUnexpectedlyException X)
                {
                    OnRemoteActionEnded(new RemoteActionEndedEventArgs(X, _userStoppedSession, false));
                    throw new ConnectionLostException(X);
                }
                catch (ConnectionOpeningException X)
                {
                    OnRemoteActionEnded(new RemoteActionEndedEventArgs(X, _userStoppedSession, false));
                    throw new ConnectionLostException(X);
                }
            }
            catch (ConnectionLostException X)
            {
                // Also catches the ConnectionLostException and UserCanceledException thrown by the
                // inner catches, so listeners receive a second notification.
                OnRemoteActionEnded(new RemoteActionEndedEventArgs(X, _userStoppedSession, false));
                throw;
            }
            catch (UserCanceledException X)
            {
                OnRemoteActionEnded(new RemoteActionEndedEventArgs(X, _userStoppedSession, false));
                throw;
            }
            catch (ProxyException X)
            {
                // Proxy errors keep their type but still notify listeners.
                OnRemoteActionEnded(new RemoteActionEndedEventArgs(X, _userStoppedSession, false));
                throw;
            }
        }

        protected virtual void OnRemoteActionEnded(RemoteActionEndedEventArgs e)
        {
            // Single raising point for RemoteActionEnded; every outcome of
            // RunWithExceptionTranslation passes through here.
            _remoteActionEnded.Raise(this, e);
        }

        protected void SendSessionCloseCommand()
        {
            // The close command is a bare OK package. A socket-level IOException is only logged,
            // so closing a dead connection does not throw, while other I/O errors propagate.
            try
            {
                BaseStream.SendOk();
            }
            catch (IOException X)
            {
                if (X.InnerException is SocketException)
                {
                    _logger.Error(X);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Breaks RSync session without any notice to a server.
        /// May be used to emergency break, when server is not responding to normal OperationCancel command.
        /// </summary>
        public virtual void Break()
        {

            // Nothing happens after Dispose or when the client's socket is no longer connected.
            if (!_socketDisposed)
            {
                if (_tcpClient != null && _tcpClient.Client.Connected)
                {
                    
                    // BaseStream is cleared so it is not closed twice; if closing it fails, the
                    // error is logged and the socket is still closed.
                    if (BaseStream != null)
                    {
                        try
                        {
                            BaseStream.Close();
                            BaseStream = null;
                        }
                        catch (Exception X)
                        {
                            _logger.Error(X);
                        }
                    }
                    
                    try
                    {
                        // Socket errors while closing are logged with their native code and not
                        // rethrown.
                        _tcpClient.Client.Close();
                        _tcpClient.Close();
                    }
                    catch (SocketException X)
                    {
                        _logger.Error(X);
                        _logger.Info($"SocketException NATIVE ERROR CODE: {X.NativeErrorCode}");
                    }
                }
            }
        }

        /// <summary>
        /// Breakes RSync session when transfer processing has begun, but no confirmation has been yet received.
        /// Transfers ChunkConfirmOperation.Cancel code, instructing RSync server to immediately stop ongoing transfer.
        /// </summary>
        public virtual void BreakAndCancelTransfer()
        {
            // The base version just drops the connection; the upload session overrides this to
            // send a cancel first.
            Break();
        }

        /// <summary>
        /// Stops file upload/download after exchange of data chunk is done succesfully
        /// </summary>
        public virtual void Pause()
        {
            // Setting the flag before Break makes the I/O failure of any read or write in progress
            // surface as UserCanceledException.
            _userStoppedSession = true;
            TransferIsStopped = false;
            Break();
        }

        /// <summary>
        /// Resumes file upload/download after pause
        /// </summary>
        public virtual void Resume()
        {
            // Only clears the flags; the connection that Pause closed is not reopened here.
            _userStoppedSession = false;
            TransferIsStopped = false;
        }

        public virtual void Stop()
        {
            // TransferIsStopped stays true, which keeps SingleActionRSyncSession.PerformAction
            // from reconnecting.
            _userStoppedSession = true;
            TransferIsStopped = true;
            BreakAndCancelTransfer();
        }

        /// <summary>
        /// Disposes RSync session.
        /// </summary>
        public virtual void Dispose()
        {
            // Disposes the TLS stream and client; marking the socket disposed makes later Break
            // calls do nothing.
            _sslStream?.Dispose();

            if (_tcpClient != null)
            {
                _tcpClient.Dispose();
            }
            if (!_socketDisposed)
            {
                _socketDisposed = true;
            }
        }
    }
}
