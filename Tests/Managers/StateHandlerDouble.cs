using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.RestoreState.Models;

namespace Tests.Managers
{
    /// <summary>Test double of the process state handler: records what the restore and download runners hand it.</summary>
    internal class StateHandlerDouble : IRestoreProcessStateHandler
    {
        /// <summary>
        /// Answers both pending checks, so a test can make any restore point or file set look busy.
        /// </summary>
        public bool Pending;
        public long? StartedRestorePoint;
        public List<long> StartedDownloadIds;
        public readonly List<Guid> Cancelled = new List<Guid>();
        public ConcurrentDictionary<Guid, MainProcessState> ProcessStates { get; set; } = new ConcurrentDictionary<Guid, MainProcessState>();
        public ConcurrentDictionary<Guid, CancellationTokenSource> CancellationTokensDictionary { get; set; } = new ConcurrentDictionary<Guid, CancellationTokenSource>();
        public bool CheckPendingDBProcesses(long restorePointId) => Pending;
        public bool CheckPendingFileProcesses(List<long> rootId) => Pending;
        /// <summary>
        /// Records only the restore point the runner started.
        /// </summary>
        public Task AddNewDbProcess(List<DatabaseRestoreDefinition> restoreList, Guid restoreId, long restorePointId)
        {
            StartedRestorePoint = restorePointId;
            return Task.CompletedTask;
        }
        /// <summary>
        /// Records the file ids of the started download.
        /// </summary>
        public Task AddNewDownloadFileProcess(List<long> fileIds, Guid downloadId)
        {
            StartedDownloadIds = fileIds;
            return Task.CompletedTask;
        }
        /// <summary>
        /// Only records the id.
        /// </summary>
        public void Cancel(Guid downloadGuid) => Cancelled.Add(downloadGuid);
        public void ClearCompletedProcesses() { }
        /// <summary>
        /// These throw NotSupportedException.
        /// </summary>
        public Task AddNewFileProcess(FilesRestoreRequest filesRestoreRequest, Guid restoreId) => throw new NotSupportedException();
        public MainProcessState GetProcess(Guid restoreId) => throw new NotSupportedException();
        public MainProcessState GetProcessState(Guid restoreId) => throw new NotSupportedException();
    }
}
