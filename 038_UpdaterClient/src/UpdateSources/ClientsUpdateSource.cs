/*
 * Detects inactivity of connected clients by asking them over websocket. Every three minutes a
 * tick dispatches startMonitoring, and the answer comes back through the web socket service's
 * AllClientsInactivityDetected event. That event's boolean becomes IsInactive, and a true value
 * also calls NotifyAction. Stopping halts the timer, sends stopMonitoring and detaches the event
 * handler. A later start reattaches it without adding a second timer handler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using InactivityTracker.Interfaces;
using WebSocketCommunication.Dispatchers;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;
using WebSocketCommunication.Services;
using ILogger = NLog.ILogger;
using Timer = System.Timers.Timer;

namespace UpdaterClient.UpdateSources
{
    public class ClientsUpdateSource : IInactivitySource
    {
        private readonly IMessageDispatcher _messageDispatcher;
        private readonly WebSocketService _webSocketService;
        private readonly ILogger _logger;
        /// <summary>
        /// Milliseconds between startMonitoring messages: three minutes.
        /// </summary>
        private const int TimeInterval = 180_000;
        private readonly Timer _timer;
        private bool _eventConnected;
        private EventHandler<bool> _handler;
        private CancellationToken _token;
        /// <summary>
        /// Up to 30 tick handlers may await a dispatch at once; a tick that finds no free slot is
        /// skipped.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(30);

        public bool IsInactive { get; private set; }
        
        public Action NotifyAction { get; set; }

        public ClientsUpdateSource(IMessageDispatcher messageDispatcher, WebSocketService webSocketService,
            ILogger logger)
        {
            _messageDispatcher = messageDispatcher;
            _webSocketService = webSocketService;
            _logger = logger;
            _timer = new Timer(TimeInterval);
        }

        public Task StartMonitoringInactivity(CancellationToken token)
        {
            _logger.Info("{message}", "Starting inactivity monitoring - client");

            _token = token;

            if (!_eventConnected)
            {
                _timer.Elapsed += async (_, __) =>
                {
                    // Reads the field directly, so the tick sees whatever token the latest start
                    // stored.
                    if (_token.IsCancellationRequested)
                        return;

                    // WaitAsync is called without the token so a cancellation here cannot throw
                    // inside this async void handler.
                    if (!await _semaphore.WaitAsync(0))
                    {
                        _logger.Warn("{message}", "Max concurrent monitoring cycles reached; skipping this interval");
                        return;
                    }

                    try
                    {
                        // Dispatch failures are caught and logged below, so no exception escapes
                        // this async void handler.
                        await SendMessages("startMonitoring");
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e, "{message}", "Error during monitoring cycle");
                    }
                    finally
                    {
                        _semaphore.Release();
                    }
                };

                // The handler is stored so Stop can detach this exact delegate; it reads the
                // token from the latest start.
                _handler = (object s, bool allInactive) => CheckInactivitySource(_token, allInactive);
                
                _webSocketService.AllClientsInactivityDetected += _handler;

                _eventConnected = true;
            }
            else
            {
                // Removing before adding keeps exactly one subscription whether or not Stop ran in
                // between. Removing a delegate that is not attached does nothing.
                _webSocketService.AllClientsInactivityDetected -= _handler;
                _webSocketService.AllClientsInactivityDetected += _handler;
            }

            _timer.Start();

            return Task.CompletedTask;
        }

        public async Task StopMonitoringInactivity()
        {
            _logger.Info("{message}", "Stopping inactivity monitoring - client");
            _timer.Stop();
            // The stop message goes out after the timer stops, so only a tick already running can
            // still send startMonitoring after it.
            await SendMessages("stopMonitoring");
            // After this, _eventConnected stays true, so a later Start reattaches this
            // handler but adds no second timer handler.
            _webSocketService.AllClientsInactivityDetected -= _handler;
            await Task.CompletedTask;
        }

        private async Task SendMessages(string eventName)
        {
            var messageContent = new MonitoringInactivityContent();
            var message = new WebSocketMessage<MonitoringInactivityContent>(eventName, messageContent);
            await _messageDispatcher.Dispatch(message);
        }

        private void CheckInactivitySource(CancellationToken token, bool allClientsInactive)
        {
            // A cancelled token throws here, before IsInactive changes, and the exception goes
            // back to the code that raised the event.
            token.ThrowIfCancellationRequested();
            // The event's value is taken as is: true marks the source inactive and notifies, false
            // marks it active. Unlike the agent source, there is no reset before the cancellation
            // check.
            IsInactive = allClientsInactive;

            if (IsInactive)
            {
                _logger.Debug("{message}", "INACTIVE: clients");
                // NotifyAction must be set before the first inactive report, because it is invoked
                // without a null check.
                NotifyAction.Invoke();
            }
            else
            {
                _logger.Debug("{message}", "ACTIVE: clients");
            }
        }
    }
}
