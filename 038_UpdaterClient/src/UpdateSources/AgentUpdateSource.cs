/*
 * Checks every three minutes whether any authorized user has pending transfers. When none do, it
 * marks itself inactive and calls NotifyAction. The token passed at start gates each tick.
 * Stopping only halts the timer and leaves the tick handler attached for the next start.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using InactivityTracker.Interfaces;
using ILogger = NLog.ILogger;
using Timer = System.Timers.Timer;

namespace UpdaterClient.UpdateSources
{
    public class AgentUpdateSource : IInactivitySource
    {
        /// <summary>
        /// Milliseconds; 180_000 is three minutes between checks.
        /// </summary>
        private const int TimeInterval = 180_000;
        private readonly PendingTransfersAggregator _pendingTransfersAggregator;
        private readonly ILogger _logger;
        private readonly Timer _timer;
        /// <summary>
        /// Lets up to 30 tick handlers overlap; a tick that finds no free slot is skipped, not
        /// queued.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(30);
        private bool _eventConnected;
        private CancellationToken _token;

        public bool IsInactive { get; private set; }
        
        public Action NotifyAction { get; set; }

        public AgentUpdateSource(PendingTransfersAggregator pendingTransfersAggregator, ILogger logger)
        {
            _pendingTransfersAggregator = pendingTransfersAggregator;
            _logger = logger;
            _timer = new Timer(TimeInterval);
        }

        public Task StartMonitoringInactivity(CancellationToken token)
        {
            _logger.Info("{message}", "Starting inactivity monitoring - agent");

            _token = token;

            // The handler is attached only once so restarting monitoring does not add duplicate
            // ticks; it reads the token from the latest start on each tick.
            if (!_eventConnected)
            {
                _timer.Elapsed += async (_, __) =>
                {
                    // The token is copied once, so both the early check and the transfer check use
                    // the same start's token even if a restart replaces it mid-tick.
                    var currentToken = _token;
                    if (currentToken.IsCancellationRequested)
                        return;

                    // WaitAsync is called without the token so a cancellation here cannot throw
                    // inside this async void handler.
                    if (!await _semaphore.WaitAsync(0))
                    {
                        _logger.Warn("{message}", "Max concurrent transfer checks reached; skipping this interval");
                        return;
                    }

                    try
                    {
                        // A cancellation that arrives after the early check surfaces here as
                        // OperationCanceledException and is logged by the catch below.
                        CheckInactivitySource(currentToken);
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e, "{message}", "Error during transfer inactivity check");
                    }
                    finally
                    {
                        _semaphore.Release();
                    }
                };

                _eventConnected = true;
            }

            // System.Timers.Timer auto-resets by default, so one Start keeps it ticking until
            // Stop.
            _timer.Start();

            return Task.CompletedTask;
        }

        public Task StopMonitoringInactivity()
        {
            _logger.Info("{message}", "Stopping inactivity monitoring - agent");
            _timer.Stop();
            return Task.CompletedTask;
        }
        
        private void CheckInactivitySource(CancellationToken token)
        {
            // IsInactive is cleared first. It stays false if cancellation or the aggregator
            // throws.
            IsInactive = false;
            token.ThrowIfCancellationRequested();

            var pendingTransfers = _pendingTransfersAggregator.AnyPendingTransfersForAllUsers();
            if (!pendingTransfers)
            {
                _logger.Debug("{message}", "INACTIVE: transfers");
                IsInactive = true;
                // NotifyAction is invoked without a null check, so it must be assigned before the
                // first tick that finds no transfers.
                NotifyAction.Invoke();
            }
            else
            {
                _logger.Debug("{message}", "ACTIVE: transfers");
            }
        }
    }
}
