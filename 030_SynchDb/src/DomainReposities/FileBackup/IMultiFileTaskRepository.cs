/*
 * Declares storage operations for multi-file backup tasks. A task is found either by its remote
 * Guid (apiId or remoteId) or by a local long id, and GetFileBackupLocalIdByRemoteId maps the
 * first to the second. Paired getters differ only in whether related data is loaded with the task.
 * The interface also reaches a task's root nodes, filter, schedule and retention.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreStructure;
using SynchDb.Models;
using ApiControllers;

namespace SynchDb.DomainReposities.FileBackup
{
    public interface IMultiFileTaskRepository
    {
        Task<MultiFileTask> InsertMultiFileTask(IDbAccessOptions options, MultiFileTaskDataModel model);

        Task<MultiFileTask> UpdateMultiFileTask(IDbAccessOptions options, MultiFileTaskDataModel model);

        Task<MultiFileTask> GetFileTaskByRemoteId(Guid apiId, IDbAccessOptions options = null);

        Task<MultiFileTask> GetFileTaskWithRelatedDataByRemoteId(Guid apiId, IDbAccessOptions options = null);

        long GetFileBackupLocalIdByRemoteId(Guid remoteId, IDbAccessOptions options);

        bool IsAny(Guid backupId, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Derives the ids from the same data model type that the insert and update methods take.
        /// </summary>
        Task<List<long>> GetRootNodeIdsToRemove(IDbAccessOptions options, MultiFileTaskDataModel model);

        Task<List<RootNode>> GetRootNodesForMultiFileTaskByRemoteId(IDbAccessOptions options, Guid apiId);

        Task<List<RootNode>> GetRootNodesForMultiFileTaskByLocalId(IDbAccessOptions options, long localId);

        /// <summary>
        /// The id list is optional, so callers may leave it out entirely.
        /// </summary>
        Task<List<MultiFileTask>> GetFileTasks(List<long> multiFileTaskLocalIds = null, IDbAccessOptions options = null);

        Task<List<MultiFileTask>> GetFileTasksWithRelatedData(List<long> multiFileTaskLocalIds = null,
            IDbAccessOptions options = null);

        Task<FileBackupFilter> GetFilterForMultiFileTask(IDbAccessOptions options, long multiFileTaskId);

        List<long> GetMultiFileTaskIdsByScheduleId(long scheduleId, IDbAccessOptions dbOptions = null);

        Task DeleteMultiFileTask(IDbAccessOptions options, long multiFileTaskId);

        Task UpdateMultiFileTaskSchedule(IDbAccessOptions dbOptions, Guid taskId, Guid scheduleId);

        Task UpdateMultiFileTaskRetention(Guid taskId, RetentionApiModel backupTaskRetention);

        /// <summary>
        /// This is the only member here with an Async suffix, and it looks up a task by name
        /// instead of by id.
        /// </summary>
        Task<MultiFileTask> GetTaskByNameAsync(string taskName, IDbAccessOptions createOptions = null);
    }
}
