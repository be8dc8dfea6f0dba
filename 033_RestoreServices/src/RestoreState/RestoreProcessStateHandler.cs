/*
 * Keeps in-memory progress models for database restores and for file restores or downloads, keyed
 * by a Guid in a concurrent dictionary. The Add methods build a MainProcessState and insert it.
 * The getters read it back, the Check methods ask whether a restore point or file root is still in
 * progress, and ClearCompletedProcesses and Cancel remove entries. A database model has one item
 * per restore definition and an ordered list of pending actions for each item. A file model has
 * one item per root id, named through the public API, and no actions. For databases, the overall
 * byte maximum is the sum of the definition sizes, or null when a SQL Server target is Express
 * edition, which needs a live server connection to find out.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.RestoreState.Enums;
using CoreStructure.RestoreServices.RestoreState.Models;
using Communication.PublicApi;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RestoreServices.RestoreState;
using Models = CoreStructure.RestoreServices.RestoreState.Models;

namespace RestoreServices.RestoreState
{
    /// <summary>
    /// All state lives in ProcessStates, so entries survive only as long as this instance, and each
    /// caller sharing the instance sees the same models.
    /// </summary>
    public class RestoreProcessStateHandler : IRestoreProcessStateHandler
    {
        /// <summary>
        /// Used only by the Express edition check while the database byte total is computed.
        /// </summary>
        private readonly IServerConnector _serverConnector;
        /// <summary>
        /// Used only to look up file names when file or download models are built.
        /// </summary>
        private readonly PublicApiClient _publicApiClient;

        /// <summary>
        /// Keyed by restore id or download id; a file restore and a download share this map, so
        /// their ids must not collide.
        /// </summary>
        public ConcurrentDictionary<Guid, MainProcessState> ProcessStates { get; set; }
        public ConcurrentDictionary<Guid, CancellationTokenSource> CancellationTokensDictionary { get; set; } = new ConcurrentDictionary<Guid, CancellationTokenSource>();

        public RestoreProcessStateHandler(PublicApiClient publicApiClient, IServerConnector serverConnector)
        {
            _serverConnector = serverConnector;
            _publicApiClient = publicApiClient;
            ProcessStates = new ConcurrentDictionary<Guid, MainProcessState>();
        }

        /// <summary>
        /// The async method awaits nothing, so the whole model, including any server connections
        /// made for the byte total, is built before the call returns. TryAdd returns false for an
        /// existing restoreId, and that result is dropped, so the earlier entry is kept and the new
        /// model is discarded.
        /// </summary>
        public async Task AddNewDbProcess(List<DatabaseRestoreDefinition> restoreList, Guid restoreId, long restorePointId)
        {
            var newProcess = PrepareDbMajorStateProcess(restoreList, restoreId, restorePointId);
            ProcessStates.TryAdd(restoreId, newProcess);
        }

        /// <summary>
        /// Creates a macro, micro, and item state models, for each file/folder being restored.
        /// </summary>
        public async Task AddNewFileProcess(FilesRestoreRequest filesRestoreRequest, Guid restoreId)
        {
            // PrepareFileProcessState makes one public API call per file id, so this call takes
            // longer as the request holds more ids.
            var newProcess = await PrepareFileProcessState(filesRestoreRequest.FileIds, restoreId);
            ProcessStates.TryAdd(restoreId, newProcess);
        }

        public async Task AddNewDownloadFileProcess(List<long> fileIds, Guid downloadId)
        {
            // Downloads reuse the file model; RestorePointId stays null, so
            // CheckPendingDBProcesses never matches a download.
            var newProcess = await PrepareFileProcessState(fileIds, downloadId);
            ProcessStates.TryAdd(downloadId, newProcess);
        }

        public void ClearCompletedProcesses()
        {
            // Only completed states are removed. Failed or cancelled processes stay until Cancel
            // removes them by id.
            var completedStates = ProcessStates.Where(mainProcessState => mainProcessState.Value.State.Status.Type == RestoreStateType.Completed).Select(mainProcessState => mainProcessState.Key).ToList();

            // Keys are copied to a list first, then removed one by one; TryRemove returns false
            // without throwing if another thread already removed the key.
            foreach (var completeProcessId in completedStates)
            {
                ProcessStates.TryRemove(completeProcessId, out _);
            }
        }

        public MainProcessState GetProcess(Guid restoreId)
        {
            // The dictionary indexer throws KeyNotFoundException for an unknown id. The returned
            // model is the stored one, so changes to it are seen by every reader.
            return ProcessStates[restoreId];
        }

        /// <summary>
        /// This returns a new wrapper that hides Pending actions. State and Items are the same
        /// objects as in the stored model, not copies. A missing id throws KeyNotFoundException, as
        /// GetProcess does.
        /// </summary>
        public MainProcessState GetProcessState(Guid restoreId)
        {
            var originalModel = ProcessStates[restoreId];

            var stateModel = new MainProcessState
            {
                RestoreId = originalModel.RestoreId,
                RestorePointId = originalModel.RestorePointId,
                State = originalModel.State,
                Actions = originalModel.Actions.Where(x => x.State.Status.Type != RestoreStateType.Pending).ToList(),
                Items = originalModel.Items
            };

            return stateModel;
        }

        public bool CheckPendingDBProcesses(long restorePointId)
        {
            // Any state other than Completed counts as pending, including failures, so a failed
            // restore blocks new ones for the same restore point until it is removed.
            return ProcessStates.Any(x => x.Value.RestorePointId == restorePointId && x.Value.State.Status.Type != RestoreStateType.Completed);
        }

        public bool CheckPendingFileProcesses(List<long> rootIds)
        {
            // Each root id is looked up in the Items of every stored process, database processes
            // included, and a match counts only while that process is not Completed. An empty
            // rootIds list gives false.
            return rootIds.Any(rootId => ProcessStates.Any(restoreProgress => restoreProgress.Value.Items.Any(y => y.Id == rootId) && restoreProgress.Value.State.Status.Type != RestoreStateType.Completed));
        }

        public void Cancel(Guid downloadGuid)
        {
            // Only the stored state is removed; an unknown id is ignored.
            ProcessStates.TryRemove(downloadGuid, out _);
        }

        private async Task<MainProcessState> PrepareFileProcessState(List<long> fileIds, Guid restoreId, long? restorePointId = null)
        {
            // File sizes are not fetched here, so the overall progress stays at zero of zero
            // bytes.
            var majorState = new ProcessState
            {
                Progress = new Progress 
                { 
                    Max = 0, 
                    Unit = UnitEnum.Byte, 
                    Value = 0
                },
                Status = new Status 
                { 
                    Type = RestoreStateType.Active
                },
                ActionOutcomeCounts = new EventByLevelSummary  
                { 
                    Errors = 0, 
                    Successes = 0, 
                    Warnings = 0
                }
            };

            var index = 0;
            var items = new List<Models.Item>();

            foreach (var fileRootId in fileIds)
            {
                // The tree is requested for this single root. If the response has no file with a
                // matching FileId, Name is left null instead of throwing.
                var fileTree = await _publicApiClient.GetTreeItemsFromFiles(new List<long>() { fileRootId });
                var newItem = new Models.Item
                {
                    Index = index,
                    Id = fileRootId,
                    Name = fileTree.Files.FirstOrDefault(x => x.FileId == fileRootId)?.Name,
                    State = new ItemState
                    {
                        Status = new Status
                        {
                            Type = RestoreStateType.Pending
                        },
                        Progress = new Progress()
                    },
                    Type = ItemTypeEnum.File
                };
                items.Add(newItem);
                index++;
            }

            // File processes carry no actions, so GetProcessState returns an empty action list for
            // them.
            var actions = new List<CoreStructure.RestoreServices.RestoreState.Models.Action>();

            var newMainProcess = new MainProcessState
            {
                RestoreId = restoreId,
                RestorePointId = restorePointId,
                State = majorState,
                Actions = actions,
                Items = items
            };
            return newMainProcess;
        }

        /// <summary>
        /// Creates a macro, micro, and item state models, for each database being restored.
        /// </summary>
        private MainProcessState PrepareDbMajorStateProcess(List<DatabaseRestoreDefinition> restoreList, Guid restoreId, long restorePointId)
        {
            // Null here means the overall maximum is unknown; see CalculateProgressMaxSize.
            var totalFileSize = CalculateProgressMaxSize(restoreList);
            var majorState = new ProcessState
            {
                Progress = new Progress
                {
                    Max = totalFileSize,
                    Unit = UnitEnum.Byte,
                    Value = 0
                },
                Status = new Status
                {
                    Type = RestoreStateType.Active
                },
                ActionOutcomeCounts = new EventByLevelSummary
                {
                    Errors = 0,
                    Successes = 0,
                    Warnings = 0
                }
            };

            var dbItems = PrepareDbItems(restoreList);
            var actions = PrepareActionsForDbItemList(dbItems);

            var newMainProcess = new MainProcessState
            {
                RestoreId = restoreId,
                RestorePointId = restorePointId,
                State = majorState,
                Actions = actions,
                Items = dbItems
            };

            return newMainProcess;
        }

        /// <summary>
        /// Index runs on across all items and is not reset per item. For a Differential item with a
        /// differential dump and two log dumps, the indexes are: full download 0, differential
        /// download 1, log downloads 2 and 3, full restore 4, differential restore 5, one log
        /// restore 6, recovery 7, verification 8. A Full item without a differential dump gets four
        /// actions: full download, full restore, recovery and verification.
        /// </summary>
        private List<CoreStructure.RestoreServices.RestoreState.Models.Action> PrepareActionsForDbItemList(List<Models.Item> dbItems)
        {
            var actions = new List<CoreStructure.RestoreServices.RestoreState.Models.Action>();
            // One Progress object is assigned to every action that receives it, so a change made
            // through one action's Progress shows on all of them.
            var microProgress = new Progress
            {
                Max = 100,
                Unit = UnitEnum.Percentage,
                Value = 0
            };

            var index = 0;
            foreach (var item in dbItems)
            {
                // Every item starts with a full backup download, whatever its backup type;
                // FileName stays unset when FullDumpFileName is null.
                actions.Add(CreateAction(item, index, ActionTypeEnum.FullBackupDownload, microProgress, item.FullDumpFileName));
                index++;

                if (item.DBBackupType == DBBackupType.Full || item.DBBackupType == DBBackupType.Differential)
                {
                    if (item.DiffDumpFileName != null)
                    {
                        actions.Add(CreateAction(item, index, ActionTypeEnum.DifferentialBackupDownload, microProgress, item.DiffDumpFileName));
                        index++;
                    }

                    if (item.DBBackupType == DBBackupType.Differential)
                    {
                        // Each log dump gets its own download action, carrying its Id as FileId so
                        // that this particular dump can be picked out later.
                        foreach (var transactionLog in item.TransactionLogDumps)
                        {
                            actions.Add(CreateAction(item, index, ActionTypeEnum.TransactionLogBackupDownload, microProgress, transactionLog.Name, transactionLog.Id));
                            index++;
                        }
                    }
                }

                // The full restore is added for every item; its UncompressedSize is set only when
                // the definition had a full dump size.
                var finalProgress = CreateAction(item, index, ActionTypeEnum.FullBackupRestore, microProgress);

                if (item.FullSize.HasValue)
                {
                    finalProgress.UncompressedSize = item.FullSize.Value;
                }

                actions.Add(finalProgress);
                index++;

                if (item.DBBackupType == DBBackupType.Full || item.DBBackupType == DBBackupType.Differential)
                {
                    if (item.DiffDumpFileName != null)
                    {
                        var action = CreateAction(item, index, ActionTypeEnum.DifferentialBackupRestore, microProgress);
                        if (item.DiffSize.HasValue) { action.UncompressedSize = item.DiffSize.Value; }

                        actions.Add(action);
                        index++;
                    }

                    if (item.DBBackupType == DBBackupType.Differential)
                    {
                        // A single restore action covers all log dumps, sized by the total that
                        // PrepareDbItems summed into LogSize.
                        var action = CreateAction(item, index, ActionTypeEnum.TransactionLogBackupRestore, microProgress);
                        if (item.LogSize.HasValue) { action.UncompressedSize = item.LogSize.Value; }

                        actions.Add(action);
                        index++;
                    }
                }
                // Recovery and verification close every item and get no shared progress, because
                // none is passed in.
                actions.Add(CreateAction(item, index, ActionTypeEnum.RecoveryDatabase));
                index++;
                actions.Add(CreateAction(item, index, ActionTypeEnum.DatabaseVerification));
                index++;
            }

            return actions;
        }

        private Models.Action CreateAction(Models.Item item, int index, ActionTypeEnum actionType, 
            Progress progress = null, string dumpFileName = null, long? fileId = null)
        {
            // Each action gets a fresh Guid, so ids differ even between two models built from the
            // same request.
            var action = new Models.Action
            {
                Id = Guid.NewGuid(),
                ItemId = item.Id,
                Index = index,
                Type = new CoreStructure.RestoreServices.RestoreState.Models.ActionType
                {
                    Name = actionType,
                    Params = new ActionParams
                    {
                        DatabaseName = item.Name,
                    }
                },
                State = new CoreStructure.RestoreServices.RestoreState.Models.ActionState
                {
                    DurationSeconds = 0,
                    Status = new Status
                    {
                        Type = RestoreStateType.Pending
                    }
                }
            };

            // The optional values are applied only when given, so actions created without them
            // keep the defaults of ActionState and ActionParams.
            if (progress is not null)
                action.State.Progress = progress;

            if (dumpFileName is not null)
                action.Type.Params.FileName = dumpFileName;

            if (fileId.HasValue)
                action.Type.Params.FileId = fileId.Value;

            return action;
        }

        private List<Models.Item> PrepareDbItems(List<DatabaseRestoreDefinition> restoreDefinitions)
        {
            var items = new List<Models.Item>();
            var index = 0;

            foreach (var restoreDefinition in restoreDefinitions)
            {
                // Index is the position in restoreDefinitions, and Id is the definition id that
                // actions later reference as ItemId.
                var newDbItem = new Models.Item
                {
                    Index = index,
                    Id = restoreDefinition.Id,
                    Name = restoreDefinition.DbName,
                };

                newDbItem.State = new ItemState
                {
                    Status = new Status
                    {
                        Type = RestoreStateType.Pending
                    }
                };

                newDbItem.Type = ItemTypeEnum.Database;

                newDbItem.DBBackupType = restoreDefinition.BackupType;
                // Each null-conditional chain leaves the size or name null when that dump's
                // details are missing. A null DiffDumpFileName later stops the differential
                // actions from being created.
                newDbItem.FullSize = restoreDefinition?.FullDumpDetails?.Size;
                newDbItem.DiffSize = restoreDefinition?.DifferentialDumpDetails?.Size;
                // The log size is the sum of all log dump sizes; it is null when the log list is
                // missing and 0 when the list is empty.
                newDbItem.LogSize = restoreDefinition?.TransactionLogDumpsDetails?.Sum(x => x.Size);
                newDbItem.DiffDumpFileName = restoreDefinition?.DifferentialDumpDetails?.Name;
                newDbItem.FullDumpFileName = restoreDefinition?.FullDumpDetails?.Name;

                newDbItem.TransactionLogDumps = restoreDefinition.TransactionLogDumpsDetails;

                // Per-item byte progress is created only when the definition size is known;
                // otherwise Progress keeps its default.
                if (restoreDefinition.Size is not null) newDbItem.State.Progress = new Progress()
                {
                    Max = (long)restoreDefinition.Size,
                    Value = 0,
                    Unit = UnitEnum.Byte
                };

                items.Add(newDbItem);
                index++;
            }

            return items;
        }

        private bool IsServerExpressEdition(ServerConnectionInfo serverConnectionInfo)
        {
            try {
                // A null server, or one that is not Express, gives false. Any exception leads to
                // one retry through RetryServerConnectionOnCertError, which receives the
                // exception. An exception thrown by the retry goes up to the caller.
                var server = _serverConnector.ConnectToServer(serverConnectionInfo);
                return server?.EngineEdition == Edition.Express;
            } catch (Exception ex) {
                var retryServer = _serverConnector.RetryServerConnectionOnCertError(serverConnectionInfo, ex);
                return retryServer?.EngineEdition == Edition.Express;
            }
        }

        private long? CalculateProgressMaxSize(List<DatabaseRestoreDefinition> restoreList)
        {
            // The total starts at 0, so an empty list, or one with no sized definitions, gives 0
            // rather than null. For example, sizes 100 and 200 on non-Express servers give 300;
            // definitions without Size are skipped and do not add to the total.
            long? totalFileSize = 0;
            foreach (var restore in restoreList.Where(restore => restore.Size.HasValue))
            {
                // A definition without Postgres connection info is treated as SQL Server. The
                // edition check runs before the backup type test, so a server connection is made
                // for each such sized definition until the first Express target with a Full or
                // Differential backup. That target sets the total to null and ends the loop.
                if(restore.PostgresServerConnectionInfo == null && IsServerExpressEdition(restore.ServerConnectionInfo)
                    && (restore.BackupType == DBBackupType.Full || restore.BackupType == DBBackupType.Differential))
                {
                    totalFileSize = null;
                    break;
                }


                if (totalFileSize != null && restore.Size != null)
                    totalFileSize += restore.Size;
            }
            return totalFileSize;
        }
    }
}
