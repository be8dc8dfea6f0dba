/*
 * Queries recorded backup occurrences by backup id, by transfer group Guid, or by not being
 * completed. It can also return the newest occurrence for one backup id or for a list of nullable
 * ids. Every method takes an optional IDbAccessOptions that is null by default. The by-backup-id
 * methods also take an optional TransferGroupType that is null by default.
 */
using System;
using System.Collections.Generic;
using CoreStructure.TransferTasksManagement;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement
{
    public interface IBackupOccurencesDatabase
    {
        IEnumerable<IBackupOccurence> GetBackupOccurencesByBackupId(long backupId, IDbAccessOptions options = null, TransferGroupType? type = null);
        IBackupOccurence GetBackupOccurenceByTransferGroupGuid(Guid guid, IDbAccessOptions options = null);
        IEnumerable<IBackupOccurence> GetNotCompletedBackupOccurences(IDbAccessOptions options = null);
        IBackupOccurence GetNewestBackupOccurenceByBackupId(long backupId, IDbAccessOptions options = null, TransferGroupType? type = null);
        IBackupOccurence GetNewestBackupOccurenceByBackupIds(List<long?> backupId, IDbAccessOptions options = null, TransferGroupType? type = null);
    }
}
