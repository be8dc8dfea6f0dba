/*
 * Declares queries that read a backup occurrence by Guid, replace one keyed by a string guid, and
 * list those not yet completed.
 */
using System;
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.TransferTasksManagement;

namespace CoreStructure.HighLevel
{
    public interface IBackupOccurenceQueriesFacade
    {
        IBackupOccurence GetBackupOccurence(Guid guid);

        void UpdateBackupOccurence(string guid, IBackupOccurence backupOccurence);

        IEnumerable<IBackupOccurence> GetNotCompletedBackupOccurences();
    }
}
