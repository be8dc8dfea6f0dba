using CoreStructure.TransferTasksManagement;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;

namespace BackupManagement.History
{
    /// <summary>
    /// Counts for one transfer, plus the compressed log, which is handed back unchanged through
    /// CompressedSummary.
    /// </summary>
    public class TransferLogSummary : ITransferLogSummary
    {
        private readonly byte[] _log;

        public TransferLogSummary(int enqueued, int succeeded, int failed, int erros, int warnings, int unspecified, byte[] compressed)
        {
            Enqueued = enqueued;
            Succeeded = succeeded;
            Failed = failed;
            Warnings = warnings;
            Unspecified = unspecified;
            Errors = erros;
            _log = compressed;
        }

        public int Enqueued { get; private set; }
        public int Errors { get; private set; }
        public int Succeeded { get; private set; }

        public int Failed { get; private set; }

        public int Warnings { get; private set; }

        public int Unspecified { get; private set; }

        public byte[] CompressedSummary => _log;

        /// <summary>
        /// Grades the transfer: any unspecified, failed or error entry means Error; otherwise
        /// warnings alone make Warning. For example, 10 succeeded with 2 warnings gives Warning,
        /// and 1 error gives Error whatever the other counts are.
        /// </summary>
        public SSNOutcome Outcome
        {
            get
            {
                if (Unspecified != 0 || Failed != 0 || Errors != 0)
                {
                    return SSNOutcome.Error;
                }

                return Warnings == 0 ? SSNOutcome.Success : SSNOutcome.Warning;
            }
        }
    }
}
