/*
 * Coordinates the update lifecycle. On construction it either applies an update already downloaded
 * before the last restart, or subscribes to download completion and starts the availability
 * checker. When a download finishes, the installer exit code, CanAutoUpdate and the deferred flag
 * decide whether to hand the update to the inactivity strategy. Update runs the manual strategy at
 * once. UpdateWhenInactive stops inactivity monitoring, cancels the automatic path, downloads,
 * then re-arms the inactivity strategy. Both strategies share one UpdatePerformer, which does the
 * file switch and restart.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using InactivityTracker;
using NLog;
using UpdateDownloader;
using UpdateDownloader.RegistryManagement;
using UpdateConsumer.UpdateStrategy;
using InactivityTracker.Interfaces;

namespace UpdateConsumer
{
    public class UpdateConsumer
    {
        private readonly UpdateChecker _updateChecker;
        private readonly InactivityUpdate _inactivityUpdateMode;
        private readonly ManualUpdate _manualUpdateMode;
        private readonly UpdatePerformer _updatePerformer;

        private readonly IInactivitySourcesDirector _inactivitySourcesDirector;
        private readonly ILogger _logger;

        /// <summary>
        /// Public mutable flag read each time a download completes; when false, downloads are never
        /// sent to the inactivity strategy from UpdateDownloaded or HandleFixerResult.
        /// </summary>
        public bool CanAutoUpdate;

        public event EventHandler ActionBeforeUpdate;
        /// <summary>
        /// These accessors forward subscriptions to the downloader owned by _updateChecker, so
        /// handlers are stored there, not in this class.
        /// </summary>
        public event EventHandler UpdateDownloading
        {
            add => _updateChecker.Downloader.UpdateDownloading += value;
            remove => _updateChecker.Downloader.UpdateDownloading -= value;
        }
        public event EventHandler<UpdateDownloader.EventArgument> UpdateReadyToPerform
        {
            add => _updateChecker.Downloader.UpdateDownloaded += value;
            remove => _updateChecker.Downloader.UpdateDownloaded -= value;
        }

        /// <summary>
        /// Forwarded to the performer, which raises it after the program files are switched and
        /// before the restarter is launched.
        /// </summary>
        public event EventHandler RestartClients
        {
            add => _updatePerformer.RestartClients += value;
            remove => _updatePerformer.RestartClients -= value;
        }

        public UpdateConsumer(string clientVersionsUrl, bool canAutoUpdate, string windowsServiceName, RestarterManager manager, string appName, IInactivitySourcesDirector inactivitySourcesDirector, ILogger logger)
        {
            CanAutoUpdate = canAutoUpdate;
            _inactivitySourcesDirector = inactivitySourcesDirector;
            _logger = logger;
            _updateChecker = new UpdateChecker(clientVersionsUrl, new UpdateDownloader.UpdateDownloader(new RegistryUpdater(appName, logger), windowsServiceName, logger, null), logger, null);

            // The same checker instance goes to the performer, so the version it switches on is
            // the one this checker downloaded.
            _updatePerformer = new UpdatePerformer(_updateChecker, manager, logger);
            _inactivityUpdateMode = new InactivityUpdate(inactivitySourcesDirector, _updatePerformer, _logger);
            _manualUpdateMode = new ManualUpdate(_updatePerformer);

            // Both branches below run on the thread pool, so the constructor returns without
            // waiting for checking or updating to begin.
            StartCheckingUpdateAvailability();
        }

        private void StartCheckingUpdateAvailability()
        {
            // Check if update is already downloaded from last restart - then start performing update
            if (CheckUpdateIsDownloaded())
            {
                _logger.Info("{message}", "Found downloaded update files, starting performing update.");
                Task.Run(() =>
                {
                    Thread.Sleep(20000); // wait 20 seconds - for perform update faster than update downloader contestant (eg. InternetRepatirBackgroundProcessManager)
                    _manualUpdateMode.StartUpdateProcess().Wait();
                });
            }
            else
            {
                Task.Run(() => // SubscibeToResultsAndStartUpdateAvailabilityChecker
                {
                    // The handler is attached before the checker starts, so a download that
                    // completes immediately still reaches UpdateDownloaded.
                    _updateChecker.Downloader.UpdateDownloaded += UpdateDownloaded;
                    _logger.Info("{message}", "Start checking update availability.");
                    _updateChecker.StartCheckingUpdateAvailability();
                });
            }
        }

        public bool CheckUpdateIsDownloaded()
        {
            return _updateChecker.CheckUpdateIsDownloaded();
        }

        private void UpdateDownloaded(object sender, EventArgument args)
        {
            // The work runs on a pool thread, but GetResult blocks the thread raising the event
            // until handling finishes and rethrows its exceptions; a token already cancelled makes
            // GetResult throw TaskCanceledException.
            Task.Run(async () =>
            {
                _logger.Info("{message}", "Update Downloaded");

                var token = args.Token;
                if (args.IsInstaller) 
                {
                    // Fixer (installer) execution completed - resolve what action should be taken next.
                    await HandleFixerResult(args.InstallerExitCode, args.Deferred, token);
                    return;
                }

                // A deferred download, or one arriving with auto-update off, is left in place with
                // no inactivity subscription.
                if (CanAutoUpdate && !args.Deferred)
                {
                    await _inactivityUpdateMode.StartUpdateProcess(token, OnActionBeforeUpdate);
                }
            }, args.Token).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Installer exit code that means a repair was made and a restart is needed; 0 means
        /// nothing was repaired and any other value is an error.
        /// </summary>
        private const int FixerExitRepairedRestartRequired = 2;

        /// <summary>
        /// Example: exit code 2 with CanAutoUpdate true and not deferred waits for inactivity and
        /// then restarts; exit code 1 only logs a warning; exit code 0 does nothing.
        /// </summary>
        private async Task HandleFixerResult(int exitCode, bool deferred, CancellationToken token)
        {
            if (exitCode == FixerExitRepairedRestartRequired)
            {
                _logger.Info("{message}", "Fixer repaired configuration - scheduling restart to apply it");
                if (CanAutoUpdate && !deferred)
                {
                    await _inactivityUpdateMode.StartUpdateProcess(token, OnActionBeforeUpdate);
                }
            }
            else if (exitCode != 0)
            {
                _logger.Warn("{message} {exitCode}", "Fixer reported an error - not restarting", exitCode);
            }
            // else - exitCode == 0, nothing is repaired.
        }

        /// <summary>
        /// Passed as the callback to the inactivity strategy, so ActionBeforeUpdate subscribers run
        /// inside the performer's lock just before the files are switched.
        /// </summary>
        protected virtual void OnActionBeforeUpdate()
        {
            ActionBeforeUpdate?.Invoke(this, EventArgs.Empty);
        }

        public async Task Update()
        {
            // The manual path raises ActionBeforeUpdate itself, before the performer takes its
            // lock, rather than passing it in as the performer's action.
            OnActionBeforeUpdate();
            _logger.Info("{message}", "Started application update manually");
            await _manualUpdateMode.StartUpdateProcess();
        }

        /// <summary>
        /// Static, so calls to UpdateWhenInactive on all instances queue one at a time; it is
        /// separate from the semaphores in UpdatePerformer and InactivityUpdate.
        /// </summary>
        private static readonly SemaphoreSlim SemaphoreSlim = new SemaphoreSlim(1, 1);
        public void UpdateWhenInactive()
        {
            // Read once, when the call is made, from shared static configuration; cancelling it
            // stops both the wait for the semaphore and the download.
            var token = CancellationTokenHelper.UpdateProcessConfiguration.CtsUpdate.Token;
            Task.Run(async () =>
            {
                // The wait is outside the try, so a cancelled wait, which never acquires the
                // semaphore, does not reach the Release in finally.
                await SemaphoreSlim.WaitAsync(token);
                try
                {
                    // This method (UpdateWhenInactive) is executed when another client detects that the update is available
                    // or that the update is already in progress.
                    // It's needed to stop monitoring inactivity and perform the update as soon as possible.
                    await _inactivitySourcesDirector.StopMonitoringInactivity();

                    // Must cancel CtsAutoUpdate to avoid execution of _inactivityUpdateMode.StartUpdateProcess from StartInactivityUpdateProcess.
                    CancellationTokenHelper.UpdateProcessConfiguration.CtsAutoUpdate.Cancel();
                    _inactivityUpdateMode.ClearInactivityDetectEvent();

                    _logger.Info("{message}", "Started application update due to inactivity");
                    // The download must finish before StartUpdateProcess subscribes its handler
                    // again and restarts monitoring, which was stopped and cleared above.
                    await _updateChecker.DownloadAndPrepareUpdate(token);
                    await _inactivityUpdateMode.StartUpdateProcess(token, OnActionBeforeUpdate);
                }
                catch (Exception ex)
                {
                    // Failures are logged and not rethrown, since nothing awaits this
                    // fire-and-forget task.
                    _logger.Error("{message} {exception}", "Error during when user is inactive update", ex);
                }
                finally
                {
                    SemaphoreSlim.Release();
                }
            }, token);
        }
    }
}
