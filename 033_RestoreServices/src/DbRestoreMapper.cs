/*
 * Builds one restore definition per requested database from a restore request and a restore point
 * fetched from the backup tasks client. CreateDbRestoreList fetches the restore point once, then
 * passes it to FillDatabaseDefinition for each database in request order. Each definition starts
 * from the full backup file. For SQL Server it can add differential and transaction log files and
 * fills SQL Server connection details; for Postgres it fills Postgres connection details and
 * config. If one database has no match in the restore point, the whole call fails with
 * DataBaseNotFoundException and no list is returned.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.Exceptions;
using Communication.BackupTasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.MSSqlServerBackup;

namespace RestoreServices
{
    public class DbRestoreMapper : IDbRestoreManager
    {
        private readonly IBackupTasksClient _backupTasksClient;

        public DbRestoreMapper(IBackupTasksClient backupTasksClient)
        {
            _backupTasksClient = backupTasksClient;
        }

        public async Task<List<DatabaseRestoreDefinition>> CreateDbRestoreList(DbRestoreRequest restoreRequest,
            Guid taskId,
            long restorePointId,
            CancellationToken cancellationToken)
        {
            // The restore point is fetched once and shared by every database in the request, so
            // all definitions refer to the same restore point.
            DatabasesRestorePointResponse dbRestorePoint = await _backupTasksClient.GetRestorePointDatabase(taskId, restorePointId, cancellationToken);

            List<DatabaseRestoreDefinition> restoreDefinitions = new List<DatabaseRestoreDefinition>();
            // Definitions are added in the order of restoreRequest.Databases; an unmatched
            // database throws out of the loop and discards the definitions already built.
            foreach (Database database in restoreRequest.Databases)
            {
                FillDatabaseDefinition(taskId, restorePointId, restoreRequest, dbRestorePoint, database, restoreDefinitions);
            }

            return restoreDefinitions;
        }

        private static void FillDatabaseDefinition(Guid taskId, long restorePointId, DbRestoreRequest restoreRequest, DatabasesRestorePointResponse dbRestorePoint,
            CoreStructure.ApiContracts.ApiRequests.Database database, ICollection<DatabaseRestoreDefinition> restoreDefinitions)
        {
            var dbType = restoreRequest.Target.Server.DbmsType;
            // The id match wins; the original name is used only when no entry has the requested
            // id, and the first entry with that name is taken.
            DatabaseRestorePoint dbRestore = dbRestorePoint.Databases.FirstOrDefault(x => x.Id == database.Id) ?? dbRestorePoint.Databases.FirstOrDefault(x => x.Name == database.OriginalName);
            if (dbRestore == null)
                throw new DataBaseNotFoundException();
            var restoreRequestDto = new DatabaseRestoreDefinition
            {
                TaskId = taskId,
                RestorePointId = restorePointId,
                Id = dbRestore.Id ?? 0,
                DbName = database.TargetName,
                FullDumpDetails = dbRestore.FullBackupFile.ToDumpDetails(),
                Size = dbRestore.FullBackupFile.Size,
                BackupType = DBBackupType.Full,
            };
            // For any other DBMS type, no connection info is set and the definition keeps only the
            // full dump fields.
            switch (dbType)
            {
                case DbmsType.SqlServer:
                    restoreRequestDto.ServerConnectionInfo = new ServerConnectionInfo();
                    // The size accumulates across the chain: a full file of 100, a differential of
                    // 20 and logs of 5 and 7 give Size 132 and BackupType TransactionLog.
                    if (dbRestore.BackupType == BackupTypeEnum.Differential ||
                        dbRestore.BackupType == BackupTypeEnum.Transaction)
                    {
                        // A Transaction entry with a differential file passes through here first;
                        // the log branch below then overrides BackupType.
                        if (dbRestore.DifferentialBackupFile != null)
                        {
                            restoreRequestDto.BackupType = DBBackupType.Differential;
                            restoreRequestDto.DifferentialDumpDetails = dbRestore.DifferentialBackupFile.ToDumpDetails();
                            restoreRequestDto.Size += dbRestore.DifferentialBackupFile.Size;
                        }

                        // A Transaction entry with no log files stays Differential if it has a
                        // differential file, or Full if it does not.
                        if (dbRestore.BackupType == BackupTypeEnum.Transaction && dbRestore.TransactionLogBackupFiles != null && dbRestore.TransactionLogBackupFiles.Any())
                        {
                            restoreRequestDto.BackupType = DBBackupType.TransactionLog;
                            restoreRequestDto.TransactionLogDumpsDetails = dbRestore.TransactionLogBackupFiles.Select(x => x.ToDumpDetails()).ToList();
                            restoreRequestDto.Size += dbRestore.TransactionLogBackupFiles.Sum(x => x.Size);
                            restoreRequestDto.AlternativeBackupRestoreFileId = dbRestore.AlternativeBackupRestoreFileId;
                        }
                    }

                    restoreRequestDto.ServerConnectionInfo.SelectedServer = restoreRequest.Target.Server.Name;
                    // With WindowsNT authentication, Login, Password and AuthenticationType keep
                    // the defaults of the new ServerConnectionInfo.
                    if (restoreRequest.Target.Authentication.Type != AuthenticationType.WindowsNT)
                    {
                        restoreRequestDto.ServerConnectionInfo.Login = restoreRequest.Target.Authentication.Login;
                        restoreRequestDto.ServerConnectionInfo.Password = restoreRequest.Target.Authentication.Password;
                        restoreRequestDto.ServerConnectionInfo.AuthenticationType = restoreRequest.Target.Authentication.Type;
                    }
                    break;
                case DbmsType.Postgres:
						// Unlike the SQL Server branch, login and password are copied whatever the
						// authentication type.
						restoreRequestDto.PostgresServerConnectionInfo = new PostgresServerConnectionInfo
                    {
                        Port = restoreRequest.Target.Server.Port,
                        Address = restoreRequest.Target.Server.Address,
                        ForceSslConnection = restoreRequest.Target.Server.ForceSslConnection,
                        Login = restoreRequest.Target.Authentication.Login,
                        Password = restoreRequest.Target.Authentication.Password
                    };
                    restoreRequestDto.PostgresConfig = dbRestore.PostgresConfig;
                    break;
            }

            restoreDefinitions.Add(restoreRequestDto);
        }
    }
}
