/*
 * Finds multi-database backup tasks that still hold a Server reference. For each one it creates a
 * SQL Server server-info record named after that server and repoints the task to the new record.
 * The check and the migration each call CreateOptions on the OneContextOneTransaction provider, so
 * they run on separate options.
 */
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using Microsoft.EntityFrameworkCore;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SynchDb.Helpers
{
    public class MultiDbTaskServerMigrator : IMultiDbTaskServerMigrator
    {
        private readonly IMultiDbTaskReadonlyRepository _databaseBackupReadonlyRepository;
        private readonly IDatabaseBackupRepository _databaseBackupCudRepository;
        private readonly IMultiDbTaskRepository _multiDbTaskRepository;
        private readonly IDbOptionsProvider _dbOptionsProviderOneContextOneTransaction;

        /// <summary>
        /// The Unity Dependency attribute selects the IDbOptionsProvider registered under the name
        /// OneContextOneTransaction.
        /// </summary>
        public MultiDbTaskServerMigrator(IMultiDbTaskReadonlyRepository databaseBackupReadonlyRepository, IDatabaseBackupRepository databaseBackupCudRepository, IMultiDbTaskRepository multiDbTaskRepository, [Unity.Dependency("OneContextOneTransaction")]IDbOptionsProvider dbOptionsProviderOneContextOneTransaction)
        {
            _databaseBackupReadonlyRepository = databaseBackupReadonlyRepository;
            _databaseBackupCudRepository = databaseBackupCudRepository;
            _multiDbTaskRepository = multiDbTaskRepository;
            _dbOptionsProviderOneContextOneTransaction = dbOptionsProviderOneContextOneTransaction;
        }

        public async Task MigrateServersInMultiDbTasks(CancellationToken cancellationToken)
        {
            var isMigrationNeededTuple = await CheckIsMigrationNeeded(cancellationToken);
            // Item1 is true exactly when Item2 is non-empty, so no work is done when no task has a
            // Server.
            if (isMigrationNeededTuple.Item1)
            {
                await PerformServersMigration(isMigrationNeededTuple.Item2);
            }
        }

        private async Task PerformServersMigration(List<MultiDbTask> tasksToMigrateServer)
        {
            // One options instance is shared by all task updates in the loop below.
            var dbOptions = _dbOptionsProviderOneContextOneTransaction.CreateOptions();

            foreach (var multiDbTask in tasksToMigrateServer)
            {
                // Every migrated server is recorded as SQL Server, whatever it was before. Two
                // tasks naming the same server get two separate server-info records.
                var serverModel = new ApiControllers.ServerInfo { DbmsType = DbmsType.SqlServer, Name = multiDbTask.Server.Name };
                // The new record is created first so that its id can be written into the task on
                // the next line. AddServerInfo is called without the shared dbOptions.
                var serverInfoId = await _databaseBackupCudRepository.AddServerInfo(serverModel);
                await _multiDbTaskRepository.MigrateMultiDbTaskSqlServerServer(dbOptions, multiDbTask.Id, serverInfoId);
            }
        }

        private async Task<Tuple<bool, List<MultiDbTask>>> CheckIsMigrationNeeded(CancellationToken cancellationToken)
        {
            var tasksToChange = new List<MultiDbTask>();
            
            var dbOptions = _dbOptionsProviderOneContextOneTransaction.CreateOptions();
            var multiDbTasks = await _databaseBackupReadonlyRepository.GetTasks(dbOptions, cancellationToken: cancellationToken);
            var needed = false;
            foreach (var task in multiDbTasks)
            {
                // Tasks with no Server are left out of the migration.
                if (task.Server == null) continue;
                tasksToChange.Add(task);
                needed = true;
            }
            return new Tuple<bool, List<MultiDbTask>>(needed, tasksToChange);
        }
    }
}
