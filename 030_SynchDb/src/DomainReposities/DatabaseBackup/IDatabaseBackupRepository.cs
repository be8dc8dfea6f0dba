/*
 * Declares storage for database backup tasks and the server data around them. It adds Postgres
 * configuration and server information and returns their new long ids. It reads tasks by local id,
 * by schedule or as a full local list, and maps a remote id to a local one. It puts tasks on a
 * schedule, turns on compression, sets the force-SSL flag, and removes tasks by local or remote
 * id. Some members read or update records of an older task structure.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using SynchDb.Models;

namespace SynchDb.DomainReposities.DatabaseBackup
{
    public interface IDatabaseBackupRepository
    {
        Task<long> AddPostgresConfig(PostgresConfigApiModel postgresConfigApiModel, IDbAccessOptions dbOptions = null);
        Task<long> AddServerInfo(ServerInfo serverInfo, IDbAccessOptions dbOptions = null);
        BackupTasks GetBackupTask(long localBackupId, IDbAccessOptions context = null);
        List<BackupTasks> GetAllLocalTasks(IDbAccessOptions context = null);

        List<long> GetDatabaseBackupIdsByScheduleId(long scheduleId, IDbAccessOptions dbOptions = null);

        long GetOldDbBackupTaskLocalIdByRemoteId(long remoteId, IDbAccessOptions dbOptions);

        List<SqlserverBackups> GetUsedServersFromOldStructure(IDbAccessOptions context = null);

        IList<BackupTasks> GetBackupTaskForServerWithScheduleIdSetTo0(string foundServerServer, IDbAccessOptions dbOptions);

        void UpdateDatabaseTasksSchedule(IList<long> taskRemoteId, long scheduleId, IDbAccessOptions context = null);

        Task TurnOnCompressionForAllOldDbBackupTask(IDbAccessOptions dbOptions);

        Task UpdateForceSsl(bool forceSsl, long? postgresServerConfigId, IDbAccessOptions dbOptions = null);
        void SetDatabaseTaskSchedule(long backupTaskId, long scheduleId, IDbAccessOptions dbOptions = null);

        void RemoveDbBackup(long id, IDbAccessOptions context = null);

        void RemoveDbBackupByRemoteId(long remoteId, IDbAccessOptions dbOptions = null);
    }
}
