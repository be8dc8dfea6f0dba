/*
 * State of one database backup as it moves through a workflow: credentials, temporary and output
 * file paths, remote ids, transfer group data, options and a store of recorded events. The
 * two-argument constructor checks the temporary path and creates a fresh event store. The full
 * constructor runs that one first, then copies the occurrence identity and task remote id into the
 * store, so every event added later carries them.
 */
using CoreStructure.MultiDatabaseBacup;
using CoreStructure.MultiDatabaseBackup.Helpers;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.TaskScheduler;
using MSSqlServerBackup.BackupConfiguration;
using Newtonsoft.Json;
using System;
using SynchDb;

namespace MSSqlServerBackup.Workflow.State
{
    public class DatabaseBackupState
    {
        public long BackupTaskRemoteId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// The key to the external business process this backup is inserted in.
        /// </summary>
        public string BusinessProcessKey { get; set; }
        
        public MultiDbTaskOccurrenceIdentity MultiDbBackupOccurrenceLocalId { get; set; }

        public string ProfileTemporaryPath { get; set; }

        public string FileToSendPath { get; set; }

        public string CompressedFilePath { get; set; }

        /// <summary>
        /// Newtonsoft.Json reads and writes this property through OldWorkflowPropertyConverter.
        /// </summary>
        [JsonConverter(typeof(OldWorkflowPropertyConverter<BackupInformationData>))]
        public BackupInformationData DumpFileInformation { get; set; }
        public DatabaseBackupTask IbardBackupTask { get; set; }
        public Guid TransferGroupId { get; set; }
        public long RemoteUploadFolderId { get; set; }
        public long RemoteDumpFileId { get; set; }

        /// <summary>
        /// Typed as the interface, but every constructor here fills it with a new
        /// BackupProcessInformationState.
        /// </summary>
        public IBackupProcessInformationState BackupActivitiesStorage { get; set; }
        public MultiDbTaskAdditionalBackupData AdditionalBackupData { get; set; }
        public bool WasTransferGroupClosed { get; set; }

        public DBBackupOptions BackupOptions { get; set; }
        
        public Guid BackupGuid { get; set; }

        public string RemoteFileName { get; set; }
        
        /// <summary>
        /// Only the event store is created; the path check is skipped, and ProfileTemporaryPath and
        /// all ids keep their defaults.
        /// </summary>
        public DatabaseBackupState()
        {
            BackupActivitiesStorage = new BackupProcessInformationState();
        }

        public DatabaseBackupState(MultiDbTaskAdditionalBackupData additionalBackupData, string businessProcessKey, long backupId, long remoteUploadFolderId, MultiDbTaskOccurrenceIdentity multiDbBackupOccurrenceLocalId, string profileTemporaryPath) : this(backupId, profileTemporaryPath)
        {
            BusinessProcessKey =  businessProcessKey;
            RemoteUploadFolderId = remoteUploadFolderId;
            MultiDbBackupOccurrenceLocalId = multiDbBackupOccurrenceLocalId;
            BackupActivitiesStorage.MultiDatabaseBackupOccurrenceIdentity = multiDbBackupOccurrenceLocalId;
            // Relies on the chained constructor having already run and set BackupTaskRemoteId from
            // backupId.
            BackupActivitiesStorage.BackupTaskRemoteId = BackupTaskRemoteId;
            AdditionalBackupData = additionalBackupData;
        }

        public DatabaseBackupState(long backupId, string profileTemporaryPath)
        {
            BackupTaskRemoteId = backupId;
            // With this constructor alone, the store's task id and occurrence identity stay at
            // their defaults, and events added to it carry those values.
            BackupActivitiesStorage = new BackupProcessInformationState();

            // Null, empty and whitespace-only paths all throw an ArgumentException naming
            // profileTemporaryPath, and ProfileTemporaryPath is not assigned.
            if (string.IsNullOrWhiteSpace(profileTemporaryPath))
            {
                throw new ArgumentException("Invalid value", nameof(profileTemporaryPath));
            }

            ProfileTemporaryPath = profileTemporaryPath;
        }
    }
}
