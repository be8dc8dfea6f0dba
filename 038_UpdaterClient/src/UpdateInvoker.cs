/*
 * Forwards update calls to the shared update consumer. Any exception from Update or
 * UpdateWhenInactive is logged and then rethrown to the caller.
 */
using System;
using System.Threading.Tasks;
using UpdateConsumer;
using IUpdateInvoker = UpdaterClient.IUpdateInvoker;
using ILogger = NLog.ILogger;

namespace UpdaterClient
{
    public class UpdateInvoker : IUpdateInvoker
    {
        private readonly UpdateConsumer.UpdateConsumer _updateConsumer;
        private readonly ILogger _logger;

        public UpdateInvoker(UpdateConsumer.UpdateConsumer updateConsumer, ILogger logger)
        {
            _updateConsumer = updateConsumer;
            _logger = logger;
        }

        public async Task Update()
        {
            try
            {
                await _updateConsumer.Update();
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        public void UpdateWhenInactive()
        {
            try
            {
                _updateConsumer.UpdateWhenInactive();
            }
            catch (Exception e)
            {
                _logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Unlike the update calls, this and the auto-update accessors add no logging or exception
        /// handling.
        /// </summary>
        public bool CheckIsUpdateDownloaded()
        {
            return _updateConsumer.CheckUpdateIsDownloaded();
        }

        public void SetAutoUpdate(bool autoUpdate)
        {
            // Changes the setting on the singleton consumer, so every holder of that consumer sees
            // the new value.
            _updateConsumer.CanAutoUpdate = autoUpdate;
        }

        public bool GetAutoUpdateOption()
        {
            return _updateConsumer.CanAutoUpdate;
        }
    }
}
