/*
 * Applies a downloaded update in a fixed order: the optional caller action, switching to the new
 * program files, raising RestartClients, then launching the restarter. A static semaphore makes
 * runs sequential across all instances. It is released in finally, so a failed step still frees
 * it, and the exception reaches the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using UpdateDownloader;

namespace UpdateConsumer
{
    public class UpdatePerformer
    {
        private readonly UpdateChecker _updateChecker;
        private readonly RestarterManager _restarterManager;

        private readonly ILogger _logger;
        public event EventHandler RestartClients;

        public UpdatePerformer(UpdateChecker updateChecker, RestarterManager restarterManager, ILogger logger)
        {
            _updateChecker = updateChecker;
            _restarterManager = restarterManager;
            _logger = logger;
        }

        private static readonly SemaphoreSlim SemaphoreSlim = new SemaphoreSlim(1,1);
        public async Task Update(Action action = null)
        {
            await SemaphoreSlim.WaitAsync();
            try
            {
                _logger.Info("{message}", "Perform Update");
                // Runs inside the lock before the switch, so the action sees the old files still
                // in place.
                action?.Invoke();

                // Switch program files for new one
                await _updateChecker.SwitchOnNewVersion();

                // Restart Clients
                _logger.Info("{message}", "Restart Clients");
                RestartClients?.Invoke(sender: this, EventArgs.Empty);

                // Restart Agent
                _logger.Info("{message}", "Restart Agent");
                // Launched last, after clients are told to restart, because it restarts this
                // service itself.
                _restarterManager.RestartService();

                _logger.Info("{message}", "Update Finished");
            }
            finally
            {
                SemaphoreSlim.Release();
            }
        }
    }
}
