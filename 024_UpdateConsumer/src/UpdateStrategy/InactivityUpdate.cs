/*
 * Delays an update until inactivity is detected. StartUpdateProcess stores the before-update
 * callback, subscribes the private Update handler to the director's InactivityDetect event and
 * starts monitoring. When the event fires, Update runs the performer and then unsubscribes itself.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using InactivityTracker.Interfaces;
using NLog;

namespace UpdateConsumer.UpdateStrategy
{
    public class InactivityUpdate
    {
        private readonly IInactivitySourcesDirector _inactivitySourcesDirector;
        private readonly UpdatePerformer _updatePerformer;
        private readonly ILogger _logger;
        /// <summary>
        /// Shared field, so a later StartUpdateProcess call replaces the callback that any pending
        /// Update handler will use.
        /// </summary>
        public Action ActionBeforeUpdate;

        public InactivityUpdate(IInactivitySourcesDirector inactivitySourcesDirector, UpdatePerformer updatePerformer, ILogger logger)
        {
            _inactivitySourcesDirector = inactivitySourcesDirector;
            _updatePerformer = updatePerformer;
            _logger = logger;
        }


        /// <summary>
        /// Serializes only the setup; it is released once StartMonitoringInactivity returns, not
        /// when the update itself happens.
        /// </summary>
        private static readonly SemaphoreSlim SemaphoreSlim = new SemaphoreSlim(1, 1);
        public async Task StartUpdateProcess(CancellationToken token, Action action = null)
        {
            await SemaphoreSlim.WaitAsync(token);
            try
            {
                ActionBeforeUpdate = action;
                // Subscribing before monitoring starts means the first detection is already
                // handled.
                _inactivitySourcesDirector.InactivityDetect += Update;
                token.ThrowIfCancellationRequested();
                await _inactivitySourcesDirector.StartMonitoringInactivity(token);
            }
            finally
            {
                SemaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Because this is async void, no exception can reach the code raising the event, so the
        /// performer's failures are caught and logged here.
        /// </summary>
        async void Update(object sender, EventArgs args)
        {
            try
            {
                _logger.Info("{message}", "Starting updated due to inactivity");
                await _updatePerformer.Update(ActionBeforeUpdate);
            }
            catch (Exception ex)
            {
                _logger.Error("{message} {exception}","Error during inactivity update", ex);
                // Only if inactivity update fails, restore token to allow another update attempt from a client (started by user).
                CancellationTokenHelper.UpdateProcessConfiguration.CtsAutoUpdate = new CancellationTokenSource();
            }
            finally
            {
                // Removes this subscription whether the update succeeded or failed, so one
                // detection leads to at most one run per subscription.
                _inactivitySourcesDirector.InactivityDetect -= Update;
            }
        }

        /// <summary>
        /// UpdateConsumer calls this before StartUpdateProcess subscribes again, so earlier
        /// InactivityDetect handlers are dropped.
        /// </summary>
        public void ClearInactivityDetectEvent()
        {
            _inactivitySourcesDirector.ClearInactivityDetectEvent();
        }
    }
}
