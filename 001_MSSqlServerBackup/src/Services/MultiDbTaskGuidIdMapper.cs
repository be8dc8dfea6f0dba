/*
 * Translates between a multi-database task's API Guid and its local numeric id by reading the task
 * through a read-only repository. Each lookup asks the options provider for fresh options; the
 * provider is injected under the named Unity registration "NewEachTimeNoTransaction".
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure;
using CoreStructure.MultiDatabaseBackup;
using NLog;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.Models;
using Unity;

namespace MSSqlServerBackup.Services
{
    public class MultiDbTaskGuidIdMapper : IMultiDbTaskGuidMapper
    {
        private readonly IMultiDbTaskReadonlyRepository _databaseBackupRepositoryRO;
        private readonly IDbOptionsProvider _dbOptionsProvider;
        private readonly ILogger _logger;
        private readonly ConcurrentDictionary<Guid, long> _cache = new();

        public MultiDbTaskGuidIdMapper(
            IMultiDbTaskReadonlyRepository readonlyRepository,
            [Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider dbOptionsProvider,
            ILogger logger)
        {
            _databaseBackupRepositoryRO = readonlyRepository;
            _dbOptionsProvider = dbOptionsProvider;
            _logger = logger;
        }

        public async Task<long> GetTaskLocalId(Guid taskGuid)
        {
            // Guid.Empty is rejected with ArgumentException before any database query.
            if (taskGuid == Guid.Empty)
            {
                throw new ArgumentException("Must provide non-empty Guid");
            }

            var taskFromDb = await _databaseBackupRepositoryRO.GetTask(_dbOptionsProvider.CreateOptions(), taskGuid);

            return taskFromDb.Id;
        }

        public async Task<Guid> GetTaskApiId(long localId)
        {
            var myTask = await _databaseBackupRepositoryRO.GetTasks(_dbOptionsProvider.CreateOptions(), new List<long>() {localId});

            // Single throws unless exactly one task came back, so an unknown id surfaces as
            // InvalidOperationException.
            return myTask.Single().ApiID;
        }
    }
}
