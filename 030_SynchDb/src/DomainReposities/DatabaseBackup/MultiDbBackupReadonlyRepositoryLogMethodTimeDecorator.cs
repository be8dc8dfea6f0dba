/*
 * Wraps another IMultiDbTaskReadonlyRepository and forwards every call to it, passing the
 * asynchronous query methods through an execution-time logger. Each of those methods hands the
 * inner call as a lambda to ExecuteWithLoggingAsync, together with a label and, for single-task
 * lookups, an id string, and returns the task the logger gives back. The synchronous methods and
 * GetTaskByNameAsync call the inner repository directly, so this class sends them through no
 * logger. Beyond the two injected references the decorator holds no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure;
using Helpers;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;

namespace SynchDb.DomainReposities.DatabaseBackup
{
    /// <summary>
    /// Class to decorate <see cref="MultiDbBackupReadonlyRepository"/> with loggin method executing time.
    /// </summary>
    public class MultiDbBackupReadonlyRepositoryLogMethodTimeDecorator : IMultiDbTaskReadonlyRepository
    {
        /// <summary>
        /// The wrapped repository that does the real work; every method here ends in a call to it.
        /// </summary>
        private readonly IMultiDbTaskReadonlyRepository _inner;
        /// <summary>
        /// Receives the wrapped asynchronous calls; the synchronous methods and GetTaskByNameAsync
        /// do not use it.
        /// </summary>
        private readonly IMethodExecutionTimeLogger _timeLogger;

        /// <summary>
        /// Constructor
        /// </summary>
        public MultiDbBackupReadonlyRepositoryLogMethodTimeDecorator(IMultiDbTaskReadonlyRepository inner, IMethodExecutionTimeLogger timeLogger)
        {
            _inner = inner;
            _timeLogger = timeLogger;
        }
        /// <summary>
        /// <inheritdoc cref="IMultiDbTaskReadonlyRepository.GetTask"/>
        /// </summary>
        public Task<MultiDbTask?> GetTask(IDbAccessOptions options, Guid apiId, CancellationToken cancellationToken = default)
        {
            // The lambda defers the inner call, so it runs only when ExecuteWithLoggingAsync
            // invokes it; the ApiId text records which task was requested.
            return _timeLogger.ExecuteWithLoggingAsync(() => _inner.GetTask(options, apiId, cancellationToken), nameof(GetTask), $"ApiId: {apiId}");
        }
        /// <summary>
        /// <inheritdoc cref="IMultiDbTaskReadonlyRepository.GetTasks"/>
        /// </summary>
        public Task<List<MultiDbTask>> GetTasks(IDbAccessOptions options, List<long>? taskIds = null, CancellationToken cancellationToken = default)
        {
            // No detail string is passed, so the requested task ids do not appear in the log call;
            // a null taskIds list is forwarded unchanged.
            return _timeLogger.ExecuteWithLoggingAsync(() => _inner.GetTasks(options, taskIds, cancellationToken), nameof(GetTasks));
        }
        /// <summary>
        /// <inheritdoc cref="IMultiDbTaskReadonlyRepository.GetTasksWithAllRelatedData"/>
        /// </summary>
        public Task<List<MultiDbTask>> GetTasksWithAllRelatedData(IDbAccessOptions options, List<long>? taskIds = null, CancellationToken cancellationToken = default)
        {
            return _timeLogger.ExecuteWithLoggingAsync(() => _inner.GetTasksWithAllRelatedData(options, taskIds, cancellationToken), nameof(GetTasksWithAllRelatedData));
        }
        /// <summary>
        /// <inheritdoc cref="IMultiDbTaskReadonlyRepository.GetTaskWithAllRelatedData(IDbAccessOptions, Guid, CancellationToken)"/>
        /// </summary>
        public Task<MultiDbTask?> GetTaskWithAllRelatedData(IDbAccessOptions options, Guid apiId, CancellationToken cancellationToken = default)
        {
            // Both GetTaskWithAllRelatedData overloads log under the same method name, so the
            // TaskId and LocalId prefixes are what tell a Guid lookup from a local-id lookup.
            return _timeLogger.ExecuteWithLoggingAsync(() => _inner.GetTaskWithAllRelatedData(options, apiId, cancellationToken), nameof(GetTaskWithAllRelatedData), $"TaskId: {apiId}");
        }
        /// <summary>
        /// <inheritdoc cref="IMultiDbTaskReadonlyRepository.GetTaskWithAllRelatedData(IDbAccessOptions, long, CancellationToken)"/>
        /// </summary>
        public Task<MultiDbTask?> GetTaskWithAllRelatedData(IDbAccessOptions options, long localId, CancellationToken cancellationToken = default)
        {
            return _timeLogger.ExecuteWithLoggingAsync(() => _inner.GetTaskWithAllRelatedData(options, localId, cancellationToken), nameof(GetTaskWithAllRelatedData), $"LocalId: {localId}");
        }
        /// <summary>
        /// <inheritdoc cref="IMultiDbTaskReadonlyRepository.GetDatabasesBackedUpForServer"/>
        /// </summary>
        public Task<HashSet<string>> GetDatabasesBackedUpForServer(IDbAccessOptions options, ServerInfo server, Guid? excludeTaskId = null,
            CancellationToken cancellationToken = default)
        {
            // The label given here, GetAllDatabasesBackedUpForServer, differs from the method's
            // own name, so entries for this call appear under that label.
            return _timeLogger.ExecuteWithLoggingAsync(() => _inner.GetDatabasesBackedUpForServer(options, server, excludeTaskId, cancellationToken), "GetAllDatabasesBackedUpForServer");
        }
        /// <summary>
        /// <inheritdoc cref="IMultiDbTaskReadonlyRepository.GetMultiDbTaskByBackupTaskRemoteId"/>
        /// </summary>
        public MultiDbTask? GetMultiDbTaskByBackupTaskRemoteId(long backupTaskRemoteId, IDbAccessOptions dbOptions = null)
        {
            // Forwarded without the logger, passing dbOptions through even when it is left at its
            // null default.
            return _inner.GetMultiDbTaskByBackupTaskRemoteId(backupTaskRemoteId, dbOptions);
        }
        /// <summary>
        /// <inheritdoc cref="IMultiDbTaskReadonlyRepository.GetMultiDbTasksByServerName"/>
        /// </summary>
        public List<MultiDbTask> GetMultiDbTasksByServerName(string serverName, IDbAccessOptions dbOptions = null)
        {
            return _inner.GetMultiDbTasksByServerName(serverName, dbOptions);
        }
        /// <summary>
        /// <inheritdoc cref="IMultiDbTaskReadonlyRepository.IsAny"/>
        /// </summary>
        public bool IsAny(Guid backupId, IDbAccessOptions dbOptions = null)
        {
            return _inner.IsAny(backupId, dbOptions);
        }

        /// <inheritdoc />
        public async Task<MultiDbTask?> GetTaskByNameAsync(string taskName, IDbAccessOptions? createOptions = null)
        {
            // Awaits and returns the inner result directly; this call does not go through the time
            // logger.
            return await _inner.GetTaskByNameAsync(taskName, createOptions);
        }
    }
}
