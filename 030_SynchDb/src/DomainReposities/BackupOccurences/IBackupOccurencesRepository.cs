/*
 * Declares synchronous storage of backup occurrences, each identified by a transfer group guid and
 * tied to a backup id. Callers insert or update an occurrence with its status, outcome, type and
 * detailed status, or update it by guid. They can query by backup id, guid or completion state,
 * and remove every occurrence of a backup. Every member takes an optional IDbAccessOptions that
 * defaults to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.TransferTasksManagement;

namespace SynchDb.DomainReposities.BackupOccurences
{
    public interface IBackupOccurencesRepository
    {
        void InsertOrUpdateBackupOccurence(TransferGroupStatus status,
            TransferGroupOutcome outcome,
            String guid,
            long backupId,
            TransferGroupType type,
            TransferGroupDetailedStatus detailedStatus,
            MultiDbTaskOccurrenceIdentity remoteMultiDbTaskId,
            IDbAccessOptions context = null);

        void UpdateBackupOccurence(String guid, IBackupOccurence backupOccurence, IDbAccessOptions context = null);

        IEnumerable<IBackupOccurence> GetBackupOccurencesByBackupId(long backupId, TransferGroupType? type, IDbAccessOptions context = null);
        IEnumerable<IBackupOccurence> GetNotCompletedBackupOccurences(IDbAccessOptions context = null);

        IBackupOccurence GetBackupOccurenceByTransferGroupGuid(Guid guid, IDbAccessOptions context = null);
        IBackupOccurence GetNewestBackupOccurenceByTransferGroupId(long backupId, TransferGroupType? type, IDbAccessOptions context = null);
        void RemoveBackupOccurences(long backupId, IDbAccessOptions context = null);
    }
}
