/*
 * Keeps the shared restore state (process, root items and their actions) current while files are
 * downloaded, and pushes each change to the logged-in user over the WebSocket dispatcher. Every
 * lookup is keyed on RestoreGuid, ItemId and ActualActionIndex, so the caller sets those before
 * each call. StartRestoringProcess comes first: it sizes the process and starts a 500 ms timer
 * that reopens a throttle flag. Because of that flag, frequent download-progress ("minor") updates
 * go out at most once per tick, while step and item changes ("major") are sent each time.
 * Finishing the item whose Index + 1 equals ItemMax completes the whole process and stops the
 * timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CoreStructure.FileDownloader;
using CoreStructure.HighLevelLogic.RestoreFiles.Enums;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.RestoreState.Enums;
using CoreStructure.RestoreServices.RestoreState.Models;
using Helpers;
using WebSocketCommunication.Dispatchers;
using Action = CoreStructure.RestoreServices.RestoreState.Models.Action;
using ActionType = CoreStructure.RestoreServices.RestoreState.Models.ActionType;
using Progress = CoreStructure.RestoreServices.RestoreState.Models.Progress;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;

namespace HighLevel.Managers.FilesRestoreServices
{
    /// <summary>
    /// Holds no lock; the progress flag is written by both the timer callback and the download
    /// progress handler.
    /// </summary>
    public class FilesRestoreProgressHandler : IFilesRestoreProgressHandler, IDisposable
    {
        private readonly IRestoreProcessStateHandler _restoreProcessStateHandler;
        private readonly IMessageDispatcher _messageDispatcher;
        private readonly ILoggedUserContext _userContext;
        /// <summary>
        /// Starts true so the first progress event after start is sent at once. DownloadProgress
        /// clears it after each send and the timer sets it again, which gives the throttle.
        /// </summary>
        private bool _canSendDownloadProgress = true;
        /// <summary>
        /// Created only in StartRestoringProcess, and both root-item completion methods dispose it
        /// directly, so StartRestoringProcess must run before the last item is completed.
        /// </summary>
        private Timer _timer;

        /// <summary>
        /// Tells apart several actions of the same type on the same item; AddNewAction stamps it
        /// into the new action and the step and progress methods match on it.
        /// </summary>
        public int ActualActionIndex { get; set; }
        public Guid RestoreGuid { get; set; }
        public int ItemIndex { get; set; }
        /// <summary>
        /// Compared with item.Index + 1, so item indexes count from zero: with ItemMax 3,
        /// completing the item with Index 2 ends the process.
        /// </summary>
        public int ItemMax { get; set; }
        public long ItemId { get; set; }

        public FilesRestoreProgressHandler(IRestoreProcessStateHandler restoreProcessStateHandler, IMessageDispatcher messageDispatcher, ILoggedUserContext userContext)
        {
            _restoreProcessStateHandler = restoreProcessStateHandler;
            _messageDispatcher = messageDispatcher;
            _userContext = userContext;
        }

        public void StartRestoringProcess(long totalSize)
        {
            // The callback does nothing but reopen the flag, first after 500 ms and then every 500
            // ms, until the timer is disposed.
            _timer = new Timer(_ => { _canSendDownloadProgress = true; }, null, 500, 500);

            var mainProcessState = _restoreProcessStateHandler.GetProcess(RestoreGuid);
            // DownloadProgress adds each chunk to the process Value, so with the right total the
            // process bar reaches Max once every byte has arrived.
            mainProcessState.State.Progress.Max = totalSize;
        }

        public void SetItemSizeAndName(long size, string name)
        {
            // A missing item is ignored without an error, and the rest of the method is skipped.
            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);
            if(item == null)
                return;

            item.Name = name;
            item.State.Progress.Max = size;
            item.State.Progress.Unit = UnitEnum.Byte;
            // Reset to zero because DownloadProgress only ever adds to this value.
            item.State.Progress.Value = 0;
        }

        /// <summary>
        /// Sends only a cancel notice keyed by the backup task id. No restore state is changed
        /// here.
        /// </summary>
        public void CancelledRestoringProcess(long backupTaskId)
        {
            var message = new WebSocketMessage<FilesRestoreProgressContent>("filesRestoreProgress",
                new FilesRestoreProgressContent(backupTaskId, MessageType.OperationCanceled));
            _messageDispatcher.Dispatch(message, _userContext.UserId);
        }

        public void SuccessfulCompletedStep(ActionTypeEnum actionType)
        {
            // Matches the current item, the given action type and ActualActionIndex, the same key
            // that AddNewAction wrote.
            var action = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Actions.FirstOrDefault(x => x.ItemId == ItemId && x.Type.Name == actionType && x.Index == ActualActionIndex);
            if (action == null)
                return;

            // Measured from the Started time that NewStep set.
            action.State.DurationSeconds = DateTime.Now.Subtract(action.State.Started).TotalSeconds;
            action.State.Status.Type = RestoreStateType.Completed;
            action.State.Status.Outcome = RestoreOutcome.Success;
            var actionMajorContent = new ActionMajorContent(action);

            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);
            // If the item is missing, the action stays marked completed, but the success count is
            // not raised and no update is sent.
            if(item == null)
                return;

            var itemMajorContent = new ItemMajorContent(item);

            var actionOutcomeCounts = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.ActionOutcomeCounts;
            actionOutcomeCounts.Successes++;

            // The process status is sent as it stands: Active after NewStep unless a root-item
            // completion has already closed the process.
            var processState = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State;

            var content = new RestoreMajorContent
            {
                RestoreId = RestoreGuid,
                Actions = new List<ActionMajorContent> { actionMajorContent },
                State = new MajorState
                {
                    Status = new Status
                    {
                        Type = processState.Status.Type,
                        Outcome = processState.Status.Outcome
                    }
                }
            };

            var message = new WebSocketMessage<RestoreMajorContent>("restoreMajorUpdate", content);
            _messageDispatcher.Dispatch(message, _userContext.UserId);
        }

        /// <summary>
        /// Unlike the success path, this does not set DurationSeconds on the action.
        /// </summary>
        public void ErrorCompletedStep(ActionTypeEnum actionType)
        {
            var action = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Actions.FirstOrDefault(x => x.ItemId == ItemId && x.Type.Name == actionType && x.Index == ActualActionIndex);
            if(action == null)
                return;

            action.State.Status.Type = RestoreStateType.Completed;
            action.State.Status.Outcome = RestoreOutcome.Error;
            var actionMajorContent = new ActionMajorContent(action);

            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);
            var actionOutcomeCounts = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.ActionOutcomeCounts;
            // Counted before the item check, so an error is counted even when the item is missing
            // and no message goes out. SuccessfulCompletedRootItem reads this count to pick the
            // final outcome.
            actionOutcomeCounts.Errors++;
            if(item == null)
                return;

            var itemMajorContent = new ItemMajorContent(item);
            var processState = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State;

            // Unlike the success message, this one carries the item snapshot as well as the
            // action.
            var content = new RestoreMajorContent
            {
                RestoreId = RestoreGuid,
                Actions = new List<ActionMajorContent> { actionMajorContent },
                Items = new List<ItemMajorContent> { itemMajorContent },
                State = new MajorState
                {
                    Status = new Status
                    {
                        Type = processState.Status.Type,
                        Outcome = processState.Status.Outcome
                    }
                }
            };

            var message = new WebSocketMessage<RestoreMajorContent>("restoreMajorUpdate", content);
            _messageDispatcher.Dispatch(message, _userContext.UserId);
        }

        /// <summary>
        /// Closes the current root item. The process is closed only when this is the last item by
        /// index.
        /// </summary>
        public void SuccessfulCompletedRootItem()
        {
            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);
            if(item == null)
                return;

            item.State.Status.Type = RestoreStateType.Completed;
            item.State.Status.Outcome = RestoreOutcome.Success;
            var itemMajorContent = new ItemMajorContent(item);

            var processState = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State;

            if (item.Index + 1 == ItemMax)
            {
                // Stops reopening the throttle flag, so no further timed progress updates are
                // released.
                _timer.Dispose();
                processState.Status.Type = RestoreStateType.Completed;
                var actionOutcomeCounts = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.ActionOutcomeCounts;
                // A single step error anywhere in the restore makes the whole process Error, even
                // when this last item succeeded; with Errors 0 it is Success.
                processState.Status.Outcome = actionOutcomeCounts.Errors > 0 ? RestoreOutcome.Error : RestoreOutcome.Success;
            }

            var content = new RestoreMajorContent
            {
                RestoreId = RestoreGuid,
                Items = new List<ItemMajorContent> { itemMajorContent },
                State = new MajorState
                {
                    Status = new Status
                    {
                        Type = processState.Status.Type,
                        Outcome = processState.Status.Outcome
                    }
                }
            };

            var message = new WebSocketMessage<RestoreMajorContent>("restoreMajorUpdate", content);
            _messageDispatcher.Dispatch(message, _userContext.UserId);
        }

        /// <summary>
        /// A failed root item that is not the last does not raise the error count. The final
        /// outcome then depends only on step errors and on how the last item ends.
        /// </summary>
        public void ErrorCompletedRootItem()
        {
            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);
            if(item == null)
                return;

            item.State.Status.Type = RestoreStateType.Completed;
            item.State.Status.Outcome = RestoreOutcome.Error;
            var itemMajorContent = new ItemMajorContent(item);

            var processState = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State;

            if (item.Index + 1 == ItemMax)
            {
                _timer.Dispose();
                processState.Status.Type = RestoreStateType.Completed;
                // The last item failing forces the process to Error whatever the step counts are.
                processState.Status.Outcome = RestoreOutcome.Error;
            }

            var content = new RestoreMajorContent
            {
                RestoreId = RestoreGuid,
                Items = new List<ItemMajorContent> { itemMajorContent },
                State = new MajorState
                {
                    Status = new Status
                    {
                        Type = processState.Status.Type,
                        Outcome = processState.Status.Outcome
                    }
                }
            };

            var message = new WebSocketMessage<RestoreMajorContent>("restoreMajorUpdate", content);
            _messageDispatcher.Dispatch(message, _userContext.UserId);
        }

        /// <summary>
        /// Registers a pending action for the current item, only for FileDownload; any other type
        /// returns without change.
        /// </summary>
        public void AddNewAction(ActionTypeEnum actionType, long size, string fileName)
        {
            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);
            if(item == null)
                return;

            switch (actionType)
            {
                case ActionTypeEnum.FileDownload:
                    // RootFileItemName is copied from item.Name, so SetItemSizeAndName should have
                    // run for this item first. Index comes from ActualActionIndex, which later
                    // lookups must match.
                    _restoreProcessStateHandler.ProcessStates[RestoreGuid].Actions.Add(new Action
                    {
                        Id = Guid.NewGuid(),
                        Index = ActualActionIndex,
                        ItemId = ItemId,
                        UncompressedSize = size,
                        Type = new ActionType
                        {
                            Name = actionType,
                            Params = new ActionParams
                            {
                                FileName = fileName,
                                RootFileItemName = item.Name
                            }
                        },
                        State = new ActionState
                        {
                            Status = new Status{Type = RestoreStateType.Pending},
                            DurationSeconds = 0,
                            Progress = new Progress
                            {
                                Max = size,
                                Unit = UnitEnum.Byte,
                                Value = 0
                            }
                        }
                    });
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Moves the current action, its item and the whole process to Active and records the start
        /// time. DownloadProgress and SuccessfulCompletedStep measure durations from that time.
        /// </summary>
        public void NewStep(ActionTypeEnum actionType)
        {
            var action = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Actions.FirstOrDefault(x => x.ItemId == ItemId && x.Type.Name == actionType && x.Index == ActualActionIndex);
            if(action == null)
                return;

            action.State.Status.Type = RestoreStateType.Active;
            action.State.Started = DateTime.Now;
            var actionMajorContent = new ActionMajorContent(action);

            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);
            if(item == null)
                    return;

            item.State.Status.Type = RestoreStateType.Active;
            var itemMajorContent = new ItemMajorContent(item);

            var procesState = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State;
            procesState.Status.Type = RestoreStateType.Active;

            // Only the status type is sent here; the outcome is left unset while the step runs.
            var content = new RestoreMajorContent
            {
                RestoreId = RestoreGuid,
                Actions = new List<ActionMajorContent> { actionMajorContent },
                Items = new List<ItemMajorContent> { itemMajorContent },
                State = new MajorState
                {
                    Status = new Status
                    {
                        Type = procesState.Status.Type
                    }
                }
            };

            var message = new WebSocketMessage<RestoreMajorContent>("restoreMajorUpdate", content);
            _messageDispatcher.Dispatch(message, _userContext.UserId);
        }

        /// <summary>
        /// Download event hook; it forwards to the shared progress routine with the FileDownload
        /// action type.
        /// </summary>
        public void DownloadFileProgressChanged(object sender, ProgressCompleteEventArgs e)
        {
            DownloadProgress(ActionTypeEnum.FileDownload, sender, e);
        }

        private void DownloadProgress(ActionTypeEnum actionType, object sender, ProgressCompleteEventArgs e)
        {
            var action = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Actions.FirstOrDefault(x => x.ItemId == ItemId && x.Type.Name == actionType && x.Index == ActualActionIndex);
            if(action == null)
                return;

            action.State.DurationSeconds = DateTime.Now.Subtract(action.State.Started).TotalSeconds;
            // Max is replaced by the downloader's TotalBytes, so the action reflects the size
            // reported by the download rather than the size given to AddNewAction.
            action.State.Progress.Max = e.TotalBytes;
            action.State.Progress.Unit = UnitEnum.Byte;
            // The action takes DownloadedBytes as it is, while the item and the process add
            // ActualDownloadedBytes on each event. Their totals are therefore right only if that
            // field holds the bytes since the previous event.
            action.State.Progress.Value = e.DownloadedBytes;

            var actionMinorContent = new ActionMinorContent
            {
                Index = action.Index,
                Id = action.Id,
                State = new MinorState
                {
                    DurationSeconds = action.State.DurationSeconds,
                    Progress = new Progress
                    {
                        Max = action.State.Progress.Max,
                        Unit = action.State.Progress.Unit,
                        Value = action.State.Progress.Value
                    },
                    Speed = e.Speed
                }
            };

            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);
            if(item == null)
                return;

            item.State.Progress.Value += e.ActualDownloadedBytes;

            var itemMinorContent = new ItemMinorContent
            {
                Id = ItemId,
                Index = item.Index,
                State = new MinorState
                {
                    Progress = new Progress
                    {
                        Max = item.State.Progress.Max,
                        Unit = item.State.Progress.Unit,
                        Value = item.State.Progress.Value
                    }
                }
            };

            // State is updated before the throttle check, so totals stay right even when the
            // message for this event is dropped.
            _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.Progress.Value += e.ActualDownloadedBytes;

            var actionOutcomeCounts = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.ActionOutcomeCounts;

            double? speed = null;
            // An infinite speed is sent as null for the process. The action-level Speed above
            // takes e.Speed unchanged.
            if (!double.IsInfinity(e.Speed))
            {
                speed = e.Speed;
            }

            var content = new RestoreMinorContent
            {
                RestoreId = RestoreGuid,
                Actions = new List<ActionMinorContent> { actionMinorContent },
                Items = new List<ItemMinorContent>{itemMinorContent},
                State = new MinorState
                {
                    ActionOutcomeCounts = actionOutcomeCounts,
                    Progress = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.Progress,
                    Speed = speed
                }
            };

            // When the flag is closed, the message built above is discarded. The next event after
            // the timer reopens the flag carries the newer totals.
            if(!_canSendDownloadProgress)
                return;

            var message = new WebSocketMessage<RestoreMinorContent>("restoreMinorUpdate", content);
            _messageDispatcher.Dispatch(message, _userContext.UserId);

            _canSendDownloadProgress = false;
        }

        public void ReportConflict(DownloadConflict downloadConflict)
        {
            // Cancels by the conflict's DownloadGuid, not by RestoreGuid, and then sends the
            // conflict itself to the user.
            _restoreProcessStateHandler.Cancel(downloadConflict.DownloadGuid);

            var message = new WebSocketMessage<DownloadConflict>("downloadConflict", downloadConflict);
            _messageDispatcher.Dispatch(message, _userContext.UserId);
        }

        /// <summary>
        /// The null-conditional is needed because the timer exists only after
        /// StartRestoringProcess.
        /// </summary>
        public void Dispose()
        {
            //dispose timer
            _timer?.Dispose();
        }
    }
}
