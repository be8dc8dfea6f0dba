/*
 * Serializable, immutable pair of a transfer group and a local path describing one synchronization
 * attempt, the element type held in ChangesTreeRecoveryInfo.Requests.
 */
using System;
using GarraNia.Paths;
using CoreStructure.HighLevel.BGSynchronizationManagement;

namespace JalvoMex.ObserversCommon
{
    [Serializable]
    class SynchronizationAttemptForRecovery : ISynchronizationAttemptRequestForRecovery
    {
        private readonly Guid _transferGroupGuid;
        private readonly IBardLocalPath _localPath;

        public IBardLocalPath LocalPath
        {
            get { return _localPath; }
        }

        public Guid TransferGroupGuid
        {
            get { return _transferGroupGuid; }
        }

        public SynchronizationAttemptForRecovery(Guid transferGroupGuid, IBardLocalPath localPath)
        {
            // A null path throws ArgumentNullException; the Guid is not checked, so Guid.Empty is
            // accepted.
            if (localPath == null) throw new ArgumentNullException("localPath");
            this._transferGroupGuid = transferGroupGuid;
            this._localPath = localPath;
        }
    }
}
