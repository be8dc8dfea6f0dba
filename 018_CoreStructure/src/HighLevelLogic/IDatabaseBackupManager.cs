/*
 * Contract for managing database backup tasks: listing them with their progress, adding, updating
 * and removing them, and looking them up on the server by id or by server and database name. It
 * also reads the newest occurrence of a backup and maps a backup task to its multi-database task.
 * The request-based members take a DbBackupRequest, whose Validate holds the input rules.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using System.Collections.Generic;

namespace CoreStructure.HighLevelLogic
{
    public interface IDatabaseBackupManager
    {
        IList<IDatabaseBackupTask> GetBackupTasks();

        List<DatabaseBackupTaskWithProgressInfo> GetDbBackupsState();

        /// <summary>
        /// The result is nullable, so a caller has to handle null and not assume an id came back.
        /// </summary>
        long? AddBackupTask(DbBackupRequest backupRequest);

        void UpdateBackupTask(DbBackupRequest backupRequest);

        void RemoveBackupTask(long backupTaskRemoteId);

        /// <summary>
        /// Remote and local removal are separate members, each keyed by its own id.
        /// </summary>
        void RemoveRemoteBackupTask(long remoteBackupTaskId);

        void RemoveLocalBackupTask(long localBackupTaskId);


        IDatabaseBackupTask GetTaskFromServer(long serverId); 
        
        IBackupOccurence GetNewestBackupOccurence(long backupId);

        IDatabaseBackupTask GetTaskFromServer(string servName, string dbName);

        long? GetMultiDbTaskIdByBackupTaskRemoteId(long remoteBackupTaskId);
    }
}
