/*
 * Keeps a Socket.IO connection to an events server and turns the commands it receives into local
 * actions: restart, deferred update, backups and log transfers. Connect calls UpdateResource,
 * which closes any old socket, fetches the URL, path and token with endless backoff retries,
 * builds a socket, attaches handlers and connects. On every connect, Reauthorize fetches fresh
 * info. It either emits the token on the current socket or, when the address changed, rebuilds the
 * socket through ResourceUpdater. Errors, "exception" events with an Unauthorize code, and client
 * or server disconnects also lead to a rebuild. _socket and _socketIoInfo are shared by all
 * handlers, and _isReconnectInProgress under _reconnectLock keeps disconnect handling to a single
 * retry loop.
 */
using Communication.Exceptions;
using Communication.PublicApi;
using CoreStructure.HighLevelLogic.Logs;
using CoreStructure.ProtocolndependentControllers;
using CoreStructure.ProtocolndependentControllers.Models;
using CoreStructure.Serialization;
using CoreStructure.TaskScheduler;
using Helpers;
using Helpers.ExecutionSync;
using Newtonsoft.Json;
using NLog;
using Polly;
using Polly.Retry;
using SocketIOClient;
using SocketIOClient.Transport;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UpdateConsumer;
using WebSocketCommunication;
using WebSocketCommunication.Dispatchers;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;

namespace RemoteCommands
{
    public class EventsClient : IResource, IDisposable
    {
        /// <summary>
        /// Upper bound, in characters, for the message of a transferWebIssueLogs command.
        /// ValidateTransferWebIssueLogsRequest enforces it, and its exception is logged by the
        /// caller.
        /// </summary>
        private readonly int MaxWebIssueMessageLength = 1000;
        private readonly PublicApiClient _publicApi;
        private readonly RestarterManager _restarterManager;
        private readonly IMessageDispatcher _messageDispatcher;
        private readonly ILogger _logger;
        private readonly UpdateConsumer.UpdateConsumer _updateConsumer;
        private readonly IRunTasksController _runTasksController;
        private readonly ILogService _logService;
        private readonly ResourceUpdater _resourceUpdater;
        private readonly JsonSerializerSettings _serializationSettings;
        private readonly ILoggedUserContext _loggedUserContext;

        /// <summary>
        /// Last fetched URL, path and token. It is set by UpdateResource and Reauthorize, and
        /// CheckIfSocketAddressHasChanged compares against it.
        /// </summary>
        private ISocketIoInfo _socketIoInfo;
        /// <summary>
        /// The current socket. It is null before the first UpdateResource and after Close.
        /// </summary>
        private SocketIO _socket;

        /// <summary>
        /// True while OnDisconnected is running its retry loop. It is only read and written inside
        /// _reconnectLock.
        /// </summary>
        private bool _isReconnectInProgress;
        private readonly object _reconnectLock = new object();
        /// <summary>
        /// Wait per built-in reconnect attempt, indexed by attempt − 1 in OnReconnectionAttempt.
        /// Its 12 entries also set ReconnectionAttempts, so attempt 1 waits 30 s and attempt 12
        /// waits one day.
        /// </summary>
        private readonly TimeSpan[] _reconnectionDelays =
        {
            TimeSpan.FromSeconds(30),
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(5),
            TimeSpan.FromMinutes(30),
            TimeSpan.FromHours(1),
            TimeSpan.FromHours(6),
            TimeSpan.FromHours(12),
            TimeSpan.FromDays(1),
            TimeSpan.FromDays(1),
            TimeSpan.FromDays(1),
            TimeSpan.FromDays(1),
            TimeSpan.FromDays(1)
        };

        /// <summary>
        /// Only stores dependencies, hooks the update notice, creates the ResourceUpdater around
        /// this instance and reports Idle. No connection is opened until Connect or UpdateResource
        /// is called.
        /// </summary>
        public EventsClient(PublicApiClient publicApi, RestarterManager restarterManager, IMessageDispatcher messageDispatcher, ILogger logger, UpdateConsumer.UpdateConsumer updateConsumer,
            IRunTasksController runTasksController, SerializationConfig serializationConfig, ILogService logService, ILoggedUserContext loggedUserContext)
        {
            _publicApi = publicApi;
            _restarterManager = restarterManager;
            _logger = logger;
            _updateConsumer = updateConsumer;
            _runTasksController = runTasksController;
            _serializationSettings = serializationConfig.Settings;
            _messageDispatcher = messageDispatcher;
            _logService = logService;
            _loggedUserContext = loggedUserContext;

            // Reports the device as updating just before an update starts.
            _updateConsumer.ActionBeforeUpdate += (s, a) => _publicApi.UpdateDeviceStatus(DeviceStatus.Updating);

            _resourceUpdater = new ResourceUpdater(this, _logger);
            _publicApi.UpdateDeviceStatus(DeviceStatus.Idle);
        }

        public async Task UpdateResource()
        {
            // The old socket is closed and its handlers detached first, so a discarded socket
            // cannot keep firing into this client.
            Close();

            // Waits until a token arrives. It ends early only on an account-expired or
            // account-not-found error, or when the user's auth token is cancelled.
            _socketIoInfo = await GetTokenWithRetries();

            _socket = new SocketIO(_socketIoInfo.SocketIoUrl, options: new SocketIOOptions
            {
                Path = _socketIoInfo.SocketIoPath,
                Transport = TransportProtocol.WebSocket,
                Reconnection = true,
                ReconnectionAttempts = _reconnectionDelays.Length
            });

            // Handlers are attached before ConnectAsync so that the first OnConnected already
            // triggers Reauthorize.
            SetEvents(_socket);

            await _socket.ConnectAsync();
        }

        public void Close()
        {
            if (_socket is null)
            {
                return;
            }
            _logger.Info("{message}", $"Closing events socket");

            // Each step runs through ExecuteSocketAction, so one that throws is logged as a
            // warning and the remaining steps still run. DisconnectAsync is not awaited.
            ExecuteSocketAction(() =>
            {
                _socket?.DisconnectAsync();
            });

            ExecuteSocketAction(() => DisconnectEvents(_socket));

            // _socket is cleared last, after its handlers were removed through the still-set
            // reference.
            ExecuteSocketAction(() => _socket = null);
        }

        /// <summary>
        /// Detaches connection handlers and command listeners from a socket that is being
        /// discarded. A null socket is ignored.
        /// </summary>
        private void DisconnectEvents(SocketIO socket)
        {
            if (socket is null)
            {
                return;
            }

            socket.OnConnected -= OnSocketConnected;

            socket.OnError -= OnError;

            socket.OnReconnectAttempt -= OnReconnectionAttempt;
            socket.OnReconnectError -= OnReconnectError;
            socket.OnReconnectFailed -= OnReconnectFailed;
            socket.OnReconnected -= OnReconnected;

            socket.OnDisconnected -= OnDisconnected;

            socket?.Off(Events.Reauthorize);
            socket?.Off(Events.Exception);
            socket?.Off(Events.BackupAllNow);
            socket?.Off(Events.BackupSpecificNow);
            socket?.Off(Events.RestartApplication);
            socket?.Off(Events.UpdateApplication);
        }

        /// <summary>
        /// Backoff of 15·2^n seconds for attempts up to 10. For example, attempt 1 gives 30 s, 3
        /// gives 120 s and 10 gives 15360 s. Any attempt above 10 waits a flat 21600 s (6 h).
        /// </summary>
        private static TimeSpan GetRetryDelay(int retryAttempt)
        {
            if (retryAttempt > 10)
                return TimeSpan.FromSeconds(60 * 360);
            return TimeSpan.FromSeconds(15 * (int)Math.Pow(2, retryAttempt));
        }

        /// <summary>
        /// Runs GetToken under a retry-forever policy. Account-expired and account-not-found errors
        /// skip the policy and reach the caller at once.
        /// </summary>
        private Task<ISocketIoInfo> GetTokenWithRetries()
        {
            //skip retry on errors other than authorization - e.g.
            //if account was deleted or expired and no point in authorizing
            AsyncRetryPolicy policy =
                Policy
                .Handle<Exception>(e => !(e is AccountExpiredException || e is AccountNotFoundException))
                .WaitAndRetryForeverAsync(GetRetryDelay, (exception, retryAttempt, timestamp) =>
                {
                    // The socket is closed before each wait, so no stale connection stays open
                    // while retrying.
                    Close();

                    _logger.Error("{message} {retryAttempt} {timeSinceLastAttempt} {error} {innerError}",
                   "Error occurred while getting token. Trying again",
                   retryAttempt,
                   timestamp,
                   exception.Message,
                   exception.InnerException?.InnerException?.Message
                   );

                    //it's important to break loop after critical feature failure - no auth server request - until authorization
                    //is ready to be cancelled - e.g. causes by account deletion on server
                    //otherwise app would be forever retrying
                    if (_loggedUserContext.UserAuthToken.Token.IsCancellationRequested)
                        throw new UnauthorizedException();
                });

            return policy.ExecuteAsync(GetToken);
        }

        /// <summary>
        /// Logs and closes the socket on failure, then rethrows the same exception so the retry
        /// policy in GetTokenWithRetries can decide what happens next.
        /// </summary>
        private async Task<ISocketIoInfo> GetToken()
        {
            try
            {
                return await Task.FromResult(await _publicApi.GetToken());
            }
            catch (Exception e)
            {
                Close();

                _logger.Error("{message},{error}{innerError}", "Get token error", e, e?.InnerException?.InnerException?.Message);
                throw;
            }
        }

        /// <summary>
        /// Attaches connection lifecycle handlers and the command listeners. It runs on each new
        /// socket in UpdateResource and again from IResource.SetupAfterUpdate.
        /// </summary>
        private void SetEvents(SocketIO socket)
        {
            socket.OnConnected += OnSocketConnected;

            socket.OnError += OnError;

            socket.OnReconnectAttempt += OnReconnectionAttempt;

            socket.OnDisconnected += OnDisconnected;

            socket.OnReconnectError += OnReconnectError;

            socket.OnReconnectFailed += OnReconnectFailed;

            socket.OnReconnected += OnReconnected;

            socket.On(Events.Reauthorize, async (response) => await Reauthorize());

            socket.On(Events.Exception, HandleError);

            socket.On(Events.RestartApplication, async (response) => await RestartApplication());

            socket.On(Events.UpdateApplication, UpdateApplication);

            socket.On(Events.BackupAllNow, RunAllBackupTasks);

            socket.On(Events.BackupSpecificNow, RunSpecifiedBackupTasksTasks);

            // The payload is ignored; the command only starts the user log upload.
            socket.On(Events.TransferLogs, async (response) => await _logService.TransferLogsFromUser());

            socket.On(Events.TransferWebIssueLogs, async (response) => await TransferWebIssueLogs(response));
        }

        /// <summary>
        /// Reacts only to disconnects started by the client or the server, and only while the
        /// user's auth token is not cancelled. Other disconnect reasons are only logged here.
        /// </summary>
        private async void OnDisconnected(object sender, string disconnectReason)
        {
            try
            {
                _logger.Info("{message} {disconnectReason}", "Disconnected from events server", disconnectReason);

                if ((disconnectReason == DisconnectReason.IOClientDisconnect || disconnectReason == DisconnectReason.IOServerDisconnect)
                    && !_loggedUserContext.UserAuthToken.Token.IsCancellationRequested)
                {
                    // Check-and-set happens under the lock, so when disconnect events overlap,
                    // only the first one starts a retry loop and the rest log and return.
                    lock (_reconnectLock)
                    {
                        if (_isReconnectInProgress)
                        {
                            _logger.Warn("Reconnect already in progress. Skipping new attempt.");
                            return;
                        }
                        _isReconnectInProgress = true;
                    }

                    try
                    {
                        // Retries on an exception or on any result other than true (false or
                        // null), with the same backoff as the token fetch.
                        AsyncRetryPolicy<bool?> policy = 
                            Policy
                                .Handle<Exception>()
                                .OrResult<bool?>(connected => connected != true)
                                .WaitAndRetryForeverAsync(
                                    GetRetryDelay,
                                    (result, retryAttempt, delay) =>
                                    {
                                        _logger.Warn("{message} {retryCount} {exception}",
                                            "Retry - socket still disconnected",
                                            retryAttempt,
                                            result.Exception?.Message);
                                    });

                        await policy.ExecuteAsync(async () =>
                        {
                            // If the socket came back meanwhile, for example through its own
                            // reconnection, the loop ends without rebuilding.
                            if( _socket is not null && _socket.Connected)
                            {
                                return  _socket.Connected;
                            }

                            await Reconnect();

                            // Reads whichever socket exists after the rebuild. A null socket
                            // yields null, which the policy treats as still disconnected.
                            return _socket?.Connected;
                        });
                    }
                    finally
                    {
                        // Cleared in finally so that a failure cannot leave later disconnects
                        // ignored forever.
                        lock (_reconnectLock)
                        {
                            _isReconnectInProgress = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception escaping an async void handler would be rethrown on the thread
                // pool, so every error is logged here instead.
                _logger.Error("{message} {error} {innerError}", "Error during disconnection handling", e.Message, e.InnerException?.Message);
            }
        }

        private void OnReconnected(object sender, int e)
        {
            _logger.Info("{message} {reconnectionCount}", "Reconnected to events server", e);
        }

        private void OnReconnectFailed(object sender, EventArgs e)
        {
            _logger.Error("{message}", "Reconnect to events server failed");
        }

        private void OnReconnectError(object sender, Exception e)
        {
            _logger.Error("{message} {error}  {innerError}", "Reconnect to events server error", e.Message, e.InnerException?.Message);
        }

        /// <summary>
        /// Fires on the first connect and on each built-in reconnect, so the token is sent again
        /// every time.
        /// </summary>
        private async void OnSocketConnected(object sender, EventArgs e)
        {
            _logger.Info("{message}", "Connected to events server");

            await Reauthorize();
        }

        /// <summary>
        /// Fetches fresh socket info and decides between sending the token on the existing socket
        /// and rebuilding it. On failure it rebuilds too, except for account-not-found and
        /// account-expired errors, which are only logged.
        /// </summary>
        private async Task Reauthorize()
        {
            try
            {
                ISocketIoInfo newSocketIoInfo = await GetTokenWithRetries();
                // The comparison must happen before _socketIoInfo is overwritten on the next line.
                bool addressChanged = CheckIfSocketAddressHasChanged(newSocketIoInfo);
                _socketIoInfo = newSocketIoInfo;

                if (addressChanged || _socket is null)
                {
                    Reconnect();
                }
                else
                {
                    EmitToken();
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
                if (e is not AccountNotFoundException && e is not AccountExpiredException)
                    Reconnect();
            }
        }

        /// <summary>
        /// True when either the URL or the path differs from the stored info, which must already be
        /// set by UpdateResource.
        /// </summary>
        private bool CheckIfSocketAddressHasChanged(ISocketIoInfo info)
        {
            return info.SocketIoUrl != _socketIoInfo.SocketIoUrl || info.SocketIoPath != _socketIoInfo.SocketIoPath;
        }

        /// <summary>
        /// Every rebuild goes through ResourceUpdater, which was created with this client as its
        /// resource.
        /// </summary>
        private async Task Reconnect()
        {
            await _resourceUpdater.UpdateResourceSynchronously();
        }

        /// <summary>
        /// Sends the authorize event with an object holding only the current token. The send is not
        /// awaited.
        /// </summary>
        private void EmitToken()
        {
            var payload = new
            {
                Token = _socketIoInfo.Token
            };

            _socket.EmitAsync(Events.Authorize, payload);
        }

        /// <summary>
        /// Any socket error leads to a full rebuild.
        /// </summary>
        private async void OnError(object sender, string e)
        {
            await Reconnect();
        }

        /// <summary>
        /// Explicit IResource member, reachable only through the interface. It re-attaches handlers
        /// to whatever _socket currently holds.
        /// </summary>
        Task IResource.SetupAfterUpdate()
        {
            SetEvents(_socket);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Public entry point. Account-not-found and account-expired errors are logged and
        /// swallowed, so startup continues without events, while every other error propagates.
        /// </summary>
        public async Task Connect()
        {
            try
            {
                await UpdateResource();
            }
            catch (Exception ex)
            {
                if (ex is AccountNotFoundException || ex is AccountExpiredException)
                    _logger.Error(ex, "{message}", "Events connection error");
                else
                    throw;
            }
        }

        /// <summary>
        /// attempt is 1-based: attempt 1 reads index 0 (30 s). Thread.Sleep blocks the calling
        /// thread for the full delay.
        /// </summary>
        private void OnReconnectionAttempt(object sender, int attempt)
        {
            TimeSpan delay = _reconnectionDelays[attempt - 1];

            _logger.Error("{message}", $"Events reconnect attempt {attempt}/{_reconnectionDelays.Length}, current delay: {delay.TotalSeconds}s");

            Thread.Sleep(delay);
        }

        /// <summary>
        /// The payload text is deserialized into ErrorEvents and logged. A Code of Unauthorize (1)
        /// leads to a rebuild.
        /// </summary>
        private void HandleError(object e)
        {
            ErrorEvents parsedResponse = JsonConvert.DeserializeObject<ErrorEvents>(e.ToString());

            _logger.Info("{message} {errorCode} {uuid}",
                parsedResponse.Message,
                parsedResponse.Code,
                parsedResponse.Uuid);

            // re-authorize process is started twice because 'OnSocketConnected' and this
            // method are executed at the same time
            if (parsedResponse.Code is EventsErrorCode.Unauthorize)
            {
                Reconnect();
            }
        }

        /// <summary>
        /// Order matters here: status Restarting, socket closed, restart message dispatched to the
        /// message dispatcher, and only then the service restart. A restart failure is only logged.
        /// </summary>
        public async Task RestartApplication()
        {
            _publicApi.UpdateDeviceStatus(DeviceStatus.Restarting);

            Close();

            var restartMessage = new WebSocketMessage<RestartClientsContent>("restartApplication", new RestartClientsContent());

            await _messageDispatcher.Dispatch(restartMessage);

            try
            {
                _restarterManager.RestartService();
            }
            catch (Exception ex)
            {
                _logger.Error("{message}{exception}", $"Error while trying to start {(global::Constants.Constants.ServiceName)}", ex);
            }
        }

        private void UpdateApplication(SocketIOResponse socketIoResponse)
        {
            // The update is deferred until the application is inactive, and the payload is
            // ignored.
            _updateConsumer.UpdateWhenInactive();
        }

        private void RunAllBackupTasks(SocketIOResponse socketIoResponse)
        {
            try
            {
                _logger.Info("{message} {wsMessagte}", "Received websocket message", Events.BackupAllNow);

                // Starts a full backup of all tasks without awaiting it. Faults from the task are
                // logged by HandleBusinessExceptions, and the surrounding catch only sees
                // synchronous throws.
                HandleBusinessExceptions(() => _runTasksController.RunAllTasks(new DBBackupOptions { Type = DBBackupOptions.DBBackupType.Full }), "Error running all backup tasks");
            }
            catch (Exception e)
            {
                _logger.Error(e, "{message} {wsMessage}", "Error processing ws command", Events.BackupAllNow);
            }
        }

        /// <summary>
        /// Attaches a continuation that runs only if innerAction's task faults. It logs each inner
        /// exception and marks it handled, so the fault is not rethrown. If the task does not
        /// fault, the returned continuation ends canceled instead.
        /// </summary>
        protected Task HandleBusinessExceptions(Func<Task> innerAction, string logMessage)
        {
            return innerAction().
                ContinueWith(t =>
                {
                    t.Exception.Handle(ex =>
                    {
                        _logger.Error("{message} {exception}", logMessage, ex);

                        return true;
                    });
                }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Expects a JSON array and uses its first element. A null body, an empty array or a bad
        /// backup type throws, and the catch below logs it.
        /// </summary>
        private void RunSpecifiedBackupTasksTasks(SocketIOResponse socketIoResponse)
        {
            var currentEvent = Events.BackupSpecificNow;
            try
            {
                var stringRequest = socketIoResponse.ToString();

                _logger.Info("{message} {wsMessage} {request}", "Received websocket message", currentEvent, stringRequest);

                RunSpecifiedBackupTasksRequest parsedRequest = JsonConvert.
                    DeserializeObject<List<RunSpecifiedBackupTasksRequest>>(stringRequest, _serializationSettings)?[0];
                // Only Differential and Full pass this check, and it runs before any task is
                // started.
                ValidateBackupType(parsedRequest.BackupType);

                HandleBusinessExceptions(() => _runTasksController.RunBackupTasks(new AllTaskIds { TaskIds = parsedRequest.TaskIds },
                    new DBBackupOptions { Type = parsedRequest.BackupType }), "Error running specified backups");
            }
            catch (Exception e)
            {
                _logger.Error(e, "{message} {wsMessage}", "Error processing ws command", currentEvent);
            }
        }

        /// <summary>
        /// Same array format as the backup command. A message longer than MaxWebIssueMessageLength
        /// is rejected before any transfer starts.
        /// </summary>
        private async Task TransferWebIssueLogs(SocketIOResponse socketIoResponse)
        {
            try
            {
                var stringRequest = socketIoResponse.ToString();

                _logger.Info("{message} {wsMessage} {request}", "Received websocket message", Events.TransferWebIssueLogs, stringRequest);

                TransferWebIssueLogsRequest parsedRequest = JsonConvert.
                    DeserializeObject<List<TransferWebIssueLogsRequest>>(stringRequest, _serializationSettings)?[0];

                ValidateTransferWebIssueLogsRequest(parsedRequest);

                await _logService.TransferWebIssueLogsFromUser(parsedRequest?.Message);
                
            }
            catch (Exception e)
            {
                _logger.Error(e, "{message} {wsMessage}", "Error processing ws command", Events.TransferWebIssueLogs);
            }
        }

        /// <summary>
        /// A null request or a null message passes. Only a message over the limit throws, so 1000
        /// characters passes and 1001 throws.
        /// </summary>
        private void ValidateTransferWebIssueLogsRequest(TransferWebIssueLogsRequest request)
        {
            if (request is not null && request.Message is not null && request.Message.Length > MaxWebIssueMessageLength)
            {
                throw new ArgumentException($"Message exceeds the maximum allowed length of {MaxWebIssueMessageLength} characters", nameof(request.Message));
            }
        }

        /// <summary>
        /// Rejects every DBBackupType other than Differential and Full.
        /// </summary>
        private void ValidateBackupType(DBBackupOptions.DBBackupType backupType)
        {
            if (backupType != DBBackupOptions.DBBackupType.Differential &&
                backupType != DBBackupOptions.DBBackupType.Full)
            {
                throw new ArgumentException($"Invalid value, only differential and full values are accepted", nameof(backupType));
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Runs the action and turns any exception into a warning log, so Close can go on with its
        /// next steps.
        /// </summary>
        private void ExecuteSocketAction(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                _logger.Warn("{message},{exception}", "Closing events socket with exception", e);
            }
        }
    }
}
