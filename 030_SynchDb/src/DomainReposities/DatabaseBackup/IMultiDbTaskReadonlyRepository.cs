/*
 * Declares read-only queries for multi-database tasks. A task can be found by API Guid, local id,
 * name, server name or the remote id of a backup task, with or without its related data. In the
 * list queries, taskIds defaults to null. GetDatabasesBackedUpForServer returns a set of database
 * names for a server and can leave out one task given by its Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure;
using SynchDb.Models;

namespace SynchDb.DomainReposities.DatabaseBackup
{
    public interface IMultiDbTaskReadonlyRepository
    {
        Task<MultiDbTask> GetTask(IDbAccessOptions options, Guid apiId, CancellationToken cancellationToken = default);

        Task<MultiDbTask> GetTaskWithAllRelatedData(IDbAccessOptions options, Guid apiId, CancellationToken cancellationToken = default);
        Task<MultiDbTask> GetTaskWithAllRelatedData(IDbAccessOptions options, long localId, CancellationToken cancellationToken = default);

        Task<List<MultiDbTask>> GetTasks(IDbAccessOptions options, List<long> taskIds = null, CancellationToken cancellationToken = default);

        Task<List<MultiDbTask>> GetTasksWithAllRelatedData(IDbAccessOptions options, List<long> taskIds = null, CancellationToken cancellationToken = default);

        List<MultiDbTask> GetMultiDbTasksByServerName(String serverName, IDbAccessOptions context = null);

        MultiDbTask GetMultiDbTaskByBackupTaskRemoteId(long backupTaskRemoteId, IDbAccessOptions context = null);

        Task<HashSet<String>> GetDatabasesBackedUpForServer(IDbAccessOptions options, ServerInfo server, Guid? excludeTaskId = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Answers with a bool whether any task matches the given backup Guid, without loading it.
        /// </summary>
        bool IsAny(Guid backupId, IDbAccessOptions dbOptions = null);

        Task<MultiDbTask> GetTaskByNameAsync(string taskName, IDbAccessOptions createOptions = null);
    }
}
