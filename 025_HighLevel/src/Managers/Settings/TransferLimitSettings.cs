/*
 * Exposes the profile configuration's download and upload limits through plain getters and
 * setters. Change notifications are forwarded straight to the configuration's own event.
 */
using System;
using CoreStructure.ApiContracts.ApiRequests.Settings;
using CoreStructure.Configuration;
using CoreStructure.HighLevelLogic.Settings;

namespace HighLevel.Managers.Settings
{
    public class TransferLimitSettings : ITransferLimitSettings
    {
        private readonly ProfileConfiguration _profileConfiguration;
        /// <summary>
        /// Handlers are attached to ProfileConfiguration.TransferLimitsChanged itself. They
        /// therefore fire whenever the configuration raises that event, whoever changed the limits,
        /// and they receive the sender the configuration passes.
        /// </summary>
        public event EventHandler<EventArgs> TransferLimitChanged
        {
            add => _profileConfiguration.TransferLimitsChanged += value;
            remove => _profileConfiguration.TransferLimitsChanged -= value;
        }
        public TransferLimitSettings(ProfileConfiguration profileConfiguration) => _profileConfiguration = profileConfiguration;

        public void SetDownloadLimit(int limit) => _profileConfiguration.DownloadLimit = limit;

        public void SetUploadLimit(int limit) => _profileConfiguration.UploadLimit = limit;

        public LimitInfoRequest GetAllLimitInfo() => new LimitInfoRequest
        {
            DownloadLimit = _profileConfiguration.DownloadLimit,
            UploadLimit = _profileConfiguration.UploadLimit,
        };

        /// <summary>
        /// A limit counts as set only when it is positive; 0 or a negative value means no limit.
        /// For example, DownloadLimit 0 gives false.
        /// </summary>
        public bool IsDownloadLimitSet() => _profileConfiguration.DownloadLimit > 0;
        public bool IsUploadLimitSet() => _profileConfiguration.UploadLimit > 0;
        public int GetDownloadLimit() => _profileConfiguration.DownloadLimit;
        public int GetUploadLimit() => _profileConfiguration.UploadLimit;
    }
}
