/*
 * Registry of restore and download processes keyed by Guid. Three Add methods register database,
 * file and download processes. ProcessStates and CancellationTokensDictionary hold the state and
 * token source for each Guid, and Cancel takes one such Guid.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.RestoreServices.RestoreState.Models;

namespace CoreStructure.RestoreServices.RestoreState
{
    public interface IRestoreProcessStateHandler
    {
        Task AddNewDbProcess(List<DatabaseRestoreDefinition> restoreList, Guid restoreId, long restorePointId);
        Task AddNewFileProcess(FilesRestoreRequest filesRestoreRequest, Guid restoreId);
        Task AddNewDownloadFileProcess(List<long> fileIds, Guid downloadId);
        /// <summary>
        /// Both dictionaries are concurrent and settable, so several threads can share them and
        /// callers can replace them.
        /// </summary>
        ConcurrentDictionary<Guid, MainProcessState> ProcessStates { get; set; }
        ConcurrentDictionary<Guid, CancellationTokenSource> CancellationTokensDictionary { get; set; }
        void ClearCompletedProcesses();
        MainProcessState GetProcess(Guid restoreId);
        MainProcessState GetProcessState(Guid restoreId);
        bool CheckPendingDBProcesses(long restorePointId);
        bool CheckPendingFileProcesses(List<long> rootId);
        void Cancel(Guid downloadGuid);
    }
}
