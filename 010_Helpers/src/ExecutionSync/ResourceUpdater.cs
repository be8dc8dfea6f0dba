/*
 * Runs a resource update so that callers who ask at the same time trigger it only once. A version
 * counter, guarded by its own semaphore, grows after each successful update.
 * UpdateResourceSynchronously records the version before queuing on the update semaphore, and
 * skips the update if the version moved while it waited. SetupAfterUpdate runs only for the caller
 * that did the update, outside the update semaphore.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Helpers.ExecutionSync
{
    public class ResourceUpdater
    {
        private readonly IResource _resource;
        private readonly NLog.ILogger _logger;

        private long _resourceVersion = 0;
        /// <summary>
        /// Both semaphores start with one slot and act as async mutexes: one for the counter, one
        /// for the whole update.
        /// </summary>
        private readonly SemaphoreSlim _resourceVersionLock = new SemaphoreSlim(1);
        private readonly SemaphoreSlim _updateResourceLock = new SemaphoreSlim(1);

        public ResourceUpdater(IResource reconnector, NLog.ILogger logger)
        {
            _resource = reconnector;
            _logger = logger;
        }

        /// <summary>
        /// The version is raised only after UpdateResource completes. If UpdateResource throws, the
        /// version stays the same and the next caller tries again.
        /// </summary>
        public async Task DoUpdateResource()
        {
            _logger.Debug("{message}", "ResourceUpdater: DoUpdateResource started");
            await _resource.UpdateResource();
            await IncreaseVersionNumber();
        }

        #region Internal methods

        protected async Task<long> GetCurrentVersionNumber()
        {
            try
            {
                await _resourceVersionLock.WaitAsync();

                _logger.Debug("{message} {resourceVersion}", "ResourceUpdater: fetched current version number.", _resourceVersion);
       
                return _resourceVersion;
            }
            finally
            {
                _resourceVersionLock.Release();
            }
        }

        protected async Task<bool> VersionChanged(long versionNubmerToCompare)
        {
            try
            {
                await _resourceVersionLock.WaitAsync();

                _logger.Debug("{message} {versionToCompare} {currentResourceVersion}", "ResourceUpdater: VersionChanged called.", versionNubmerToCompare, _resourceVersion);
                return versionNubmerToCompare != _resourceVersion;
            }
            finally
            {
                _resourceVersionLock.Release();
            }
        }

        private async Task IncreaseVersionNumber()
        {
            try
            {
                await _resourceVersionLock.WaitAsync();
                // Wraps to zero at long.MaxValue instead of overflowing.
                if (_resourceVersion == long.MaxValue)
                    _resourceVersion = 0;
                else
                    _resourceVersion++;
            }
            finally
            {
                _resourceVersionLock.Release();
            }
        }

        public async Task UpdateResourceSynchronously()
        {
            _logger.Debug("{message}", "ResourceUpdater: UpdateResourceSynchronously started");
            // Example: A and B both read version 5. A enters, updates, and the version becomes 6.
            // B then enters, sees that 6 differs from 5, and returns without updating.
            var resourceVersionWhenReconnectCallStarted = await GetCurrentVersionNumber();
            bool versionChanged;

            try
            {
                await _updateResourceLock.WaitAsync();

                _logger.Debug("{message}", "Update resource synchronously - entered critical section");

                versionChanged = await VersionChanged(resourceVersionWhenReconnectCallStarted);
                if (!versionChanged)
                {
                    await DoUpdateResource();
                }
            }
            catch (Exception e)
            {
                _logger.Warn(e);
                throw;
            }
            finally
            {
                _updateResourceLock.Release();
            }

            if (!versionChanged)
            {
                // Runs after the semaphore is released, so another waiting caller can pass its
                // version check while this setup is still running.
                await _resource.SetupAfterUpdate();
            }
        }

        #endregion
    }
}
