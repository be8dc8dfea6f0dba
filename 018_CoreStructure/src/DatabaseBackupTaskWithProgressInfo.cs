/*
 * Wraps a backup task with the byte progress of its transfer group and a state string. With no
 * transfer group, both byte counts read as null and Status is false.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.TransferTasksManagement;
using MSSqlServerBackup.BackupConfiguration;

namespace CoreStructure
{
    public class DatabaseBackupTaskWithProgressInfo : DatabaseBackupTask
    {
        private readonly ITransferGroup _dbTransferGroup;
        private readonly string _backupState;

        public long? TotalBytes_B => _dbTransferGroup?.TransferGroupTotalBytes;

        public long? BytesSentToRsyncSoFar_B => _dbTransferGroup?.TransferGroupSentBytes;

        public string State => _backupState;

        public bool Status => (_dbTransferGroup != null);

        public DatabaseBackupTaskWithProgressInfo(IDatabaseBackupTask ibardLocalBackupTask, ITransferGroup correspondingDbTransferGroup, string backupState)
            : base(ibardLocalBackupTask)
        {
            _dbTransferGroup = correspondingDbTransferGroup;
            _backupState = backupState;
        }

        public override string ToString()
        {
            // Null byte counts print as empty text, giving for example "BackupId: 7 Sending,  of
            // State x" when no group is attached.
            return $"BackupId: {RemoteId} Sending, {BytesSentToRsyncSoFar_B} of {TotalBytes_B} State {_backupState}";
        }
    }
}
