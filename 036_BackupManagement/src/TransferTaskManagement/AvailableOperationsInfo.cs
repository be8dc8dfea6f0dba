/*
 * Carries three flags that tell a caller whether pausing, resuming and stopping a transfer session
 * are allowed at the moment. TransferSessionController fills these flags from its rules and
 * returns them through IAvailableOperationsInfo.
 */
namespace BackupManagement.TransferTaskManagement
{
    #region

    using System;
    using CoreStructure.TransferTasksManagement;

    #endregion

    /// <summary>
    /// Because this is a value type, each returned instance is a snapshot, and setting a flag
    /// afterwards changes only that copy.
    /// </summary>
    [Serializable]
    internal struct AvailableOperationsInfo : IAvailableOperationsInfo
    {
        private bool _isPausingAvailable;
        private bool _isResumingAvailable;
        private bool _isStoppingAvailable;

        public bool IsPausingAvailable
        {
            get { return _isPausingAvailable; }
            set { _isPausingAvailable = value; }
        }

        public bool IsResumingAvailable
        {
            get { return _isResumingAvailable; }
            set { _isResumingAvailable = value; }
        }

        public bool IsStoppingAvailable
        {
            get { return _isStoppingAvailable; }
            set { _isStoppingAvailable = value; }
        }
    }
}
