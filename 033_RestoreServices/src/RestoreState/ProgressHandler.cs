/*
 * Tracks the progress of one restore run inside the shared process state held by the state
 * handler, keyed by RestoreGuid, and pushes each change to the logged-in user through the message
 * dispatcher. Callers set RestoreGuid, RestorePointId, ItemId and ItemMax before use, and call
 * StartProcess first, because the completion paths dispose _timer without a null check. NewStep
 * marks an action, its item and the process Active and sends a "restoreMajorUpdate". The progress
 * handlers then update byte or percent counters and send "restoreMinorUpdate" messages. The
 * completion methods set outcomes, bump ActionOutcomeCounts, and close the whole process when the
 * last item's RecoveryDatabase action ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CoreStructure.FileDownloader;
using CoreStructure.MSSqlServerBackup.DbFacadeInterfaces;
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.Enums;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.RestoreState.Enums;
using CoreStructure.RestoreServices.RestoreState.Models;
using Helpers;
using WebSocketCommunication.Dispatchers;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;
using ActionMajorContent = WebSocketCommunication.Messages.OutgoingMessages.ActionMajorContent;
using ActionMinorContent = WebSocketCommunication.Messages.OutgoingMessages.ActionMinorContent;
using Object = System.Object;

namespace RestoreServices.RestoreState
{
    /// <summary>
    /// Updates models owned by the state handler in place, so other readers of ProcessStates see
    /// every change whether or not a message is sent; Dispose only releases the throttle timer.
    /// </summary>
    public class ProgressHandler : IProgressHandler, IDisposable
    {
        /// <summary>
        /// Last percent reported for the current restore action. RestoreProgressChanged turns each
        /// new percent into a byte delta against it, and NewStep resets it to 0 so the next action
        /// counts from zero.
        /// </summary>
        private int _lastPercentageRestoreValue;

        /// <summary>
        /// Throttle flag for download updates: the timer sets it every 500 ms and each sent
        /// download message clears it. It starts true, so the first update goes out before the
        /// timer's first tick.
        /// </summary>
        private bool _canSendDownloadProgress = true;

        /// <summary>
        /// Used only by OperationCanceled, to name the database in the status update and the
        /// message.
        /// </summary>
        public string DbName { get; set; }

        /// <summary>
        /// Key into ProcessStates for every lookup; the same value goes out as RestoreId in each
        /// message.
        /// </summary>
        public Guid RestoreGuid { get; set; }

        public long RestorePointId { get; set; }

        public int ItemIndex { get; set; }

        /// <summary>
        /// Compared with item.Index + 1 to detect the last item, so it is the item count and Index
        /// is zero-based: with ItemMax 3, the item with Index 2 closes the process.
        /// </summary>
        public int ItemMax { get; set; }

        /// <summary>
        /// Selects the current item, and the actions whose ItemId matches, in every method.
        /// </summary>
        public long ItemId { get; set; }


        private readonly IRestoreProcessStateHandler _restoreProcessStateHandler;

        private readonly IMessageDispatcher _messageDispatcher;

        private readonly ILoggedUserContext _userContext;

        private readonly IMemoryStatusHandler _memoryStatusHandler;

        /// <summary>
        /// Created by StartProcess. CompleteProcess, OperationCanceled and the last item's
        /// RecoveryDatabase completion dispose it, as does Dispose.
        /// </summary>
        private Timer _timer;


        public ProgressHandler(IRestoreProcessStateHandler restoreProcessStateHandler, IMessageDispatcher messageDispatcher,
            ILoggedUserContext userContext, IMemoryStatusHandler memoryStatusHandler)
        {
            _restoreProcessStateHandler = restoreProcessStateHandler;
            _messageDispatcher = messageDispatcher;
            _userContext = userContext;
            _memoryStatusHandler = memoryStatusHandler;
        }


        /// <summary>
        /// Records the uncompressed size of a backup on the item and on its matching action.
        /// RestoreProgressChanged later uses these item sizes to turn percentages into bytes. Other
        /// action types leave the item sizes alone but still set UncompressedSize on a matching
        /// action, and nothing changes if the current item is not found.
        /// </summary>
        public void SetUncompressedDumpSize(ActionTypeEnum actionType, long size)
        {
            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);
            if (item == null)
            {
                return;
            }

            var action = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Actions.FirstOrDefault(x => x.ItemId == ItemId && x.Type.Name == actionType);
            switch (actionType)
            {
                case ActionTypeEnum.FullBackupRestore:
                    item.FullSize = size;

                    break;
                case ActionTypeEnum.DifferentialBackupRestore:
                    item.DiffSize = size;

                    break;
                case ActionTypeEnum.TransactionLogBackupRestore:
                    item.LogSize = size;

                    break;
            }

            if (action != null)
            {
                action.UncompressedSize = size;
            }
        }

        public void StartProcess()
        {
            // First tick after 500 ms and then every 500 ms on a thread-pool thread; each tick
            // only re-opens the download throttle.
            _timer = new Timer(_ =>
            {
                _canSendDownloadProgress = true;
            }, null, 500, 500);
        }


        public void RestoreFullProgressChanged(PercentCompleteEventArgs e)
        {
            // Overload without a sender; the placeholder object is ignored, because
            // RestoreProgressChanged never reads sender.
            RestoreProgressChanged(ActionTypeEnum.FullBackupRestore, new Object(), e);
        }

        public void RestoreFullProgressChanged(object sender, PercentCompleteEventArgs e)
        {
            RestoreProgressChanged(ActionTypeEnum.FullBackupRestore, sender, e);
        }

        public void RestoreDiffProgressChanged(object sender, PercentCompleteEventArgs e)
        {
            RestoreProgressChanged(ActionTypeEnum.DifferentialBackupRestore, sender, e);
        }

        public void RestoreLogProgressChanged(object sender, PercentCompleteEventArgs e)
        {
            RestoreProgressChanged(ActionTypeEnum.TransactionLogBackupRestore, sender, e);
        }

        public void DownloadFullProgressChanged(object sender, ProgressCompleteEventArgs e)
        {
            DownloadProgressChanged(ActionTypeEnum.FullBackupDownload, sender, e);
        }

        public void DownloadDiffProgressChanged(object sender, ProgressCompleteEventArgs e)
        {
            DownloadProgressChanged(ActionTypeEnum.DifferentialBackupDownload, sender, e);
        }

        public void DownloadLogProgressChanged(object sender, ProgressCompleteEventArgs e)
        {
            DownloadProgressChanged(ActionTypeEnum.TransactionLogBackupDownload, sender, e);
        }


        /// <summary>
        /// Closes the whole process as Completed but keeps its current Outcome, so the outcomes set
        /// by earlier steps are what the client sees. The message carries only the process status,
        /// with no actions or items.
        /// </summary>
        public void CompleteProcess()
        {
            var processState = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State;
            processState.Status.Type = RestoreStateType.Completed;

            var majorState = new RestoreMajorContent
            {
                RestoreId = RestoreGuid,
                RestorePointId = RestorePointId,
                State = new MajorState
                {
                    Status = new Status
                    {
                        Type = processState.Status.Type,
                        Outcome = processState.Status.Outcome
                    }
                }
            };

            // Stopped before dispatching so no throttle tick runs after completion; this throws if
            // StartProcess was never called.
            _timer.Dispose();

            var restoreMessage = new WebSocketMessage<RestoreMajorContent>("restoreMajorUpdate", majorState);
            _messageDispatcher.Dispatch(restoreMessage, _userContext.UserId);
        }

        /// <summary>
        /// Starts an action: resets the percent baseline and stamps Started, which the progress
        /// handlers use to compute DurationSeconds. If no action matches, nothing changes. If the
        /// item is missing, the action stays marked Active but no message is sent.
        /// </summary>
        public void NewStep(ActionTypeEnum actionType, long? fileId = null)
        {
            _lastPercentageRestoreValue = 0;

            var setActions = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Actions.Where(x => x.ItemId == ItemId && x.Type.Name == actionType);

            // One item can have several log download actions, so a log download with a fileId
            // picks the one whose FileId matches; any other call takes the first action of that
            // type.
            var restoreAction = actionType == ActionTypeEnum.TransactionLogBackupDownload && fileId != null ?
                setActions.FirstOrDefault(x => x.Type.Params.FileId == fileId.Value) :
                setActions.FirstOrDefault();


            if (restoreAction == null)
                return;

            restoreAction.State.Status.Type = RestoreStateType.Active;
            restoreAction.State.Started = DateTime.Now;

            var actionContent = new ActionMajorContent(restoreAction);

            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);

            if (item == null)
                return;

            item.State.Status.Type = RestoreStateType.Active;

            var itemContent = new ItemMajorContent(item);

            var processState = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State;
            processState.Status.Type = RestoreStateType.Active;

            var majorState = new RestoreMajorContent
            {
                RestoreId = RestoreGuid,
                RestorePointId = RestorePointId,
                Actions = new List<ActionMajorContent> { actionContent },
                Items = new List<ItemMajorContent> { itemContent },
                State = new MajorState { Status = new Status { Type = processState.Status.Type } }
            };

            var restoreMessage = new WebSocketMessage<RestoreMajorContent>("restoreMajorUpdate", majorState);
            _messageDispatcher.Dispatch(restoreMessage, _userContext.UserId);
        }

        /// <summary>
        /// Marks the first action of this type as failed. Unlike NewStep it ignores FileId, so with
        /// several log download actions the first one is used. A null reason marks the error
        /// without adding an issue.
        /// </summary>
        public void ErrorCompletedStep(ActionTypeEnum actionType, StateEvent.IssueReason? issueReason)
        {
            var restoreAction = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Actions.FirstOrDefault(x => x.ItemId == ItemId && x.Type.Name == actionType);

            if (restoreAction == null)
                return;

            restoreAction.State.Status.Type = RestoreStateType.Completed;
            restoreAction.State.Status.Outcome = RestoreOutcome.Error;

            if (issueReason != null)
            {
                var issue = new StateEvent(StateEvent.IssueType.Error, issueReason.Value);
                var issues = new List<StateEvent> { issue };
                // Appends to an existing non-empty issue list; a null or empty list is replaced by
                // a new one holding just this issue.
                if (restoreAction.State.Issues != null && restoreAction.State.Issues.Any())
                {
                    restoreAction.State.Issues.Add(issue);
                }
                else
                {
                    restoreAction.State.Issues = issues;
                }
            }

            // Clears Progress on the content's State so the major message carries no progress for
            // the finished action.
            var actionContent = new ActionMajorContent(restoreAction)
            {
                State =
                {
                    Progress = null
                }
            };

            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);
            // The error counter is bumped before the item check, so it counts the failure even
            // when the item cannot be found.
            var errorCount = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.ActionOutcomeCounts;
            errorCount.Errors++;

            if (item == null)
                return;

            item.State.Status.Type = RestoreStateType.Completed;
            item.State.Status.Outcome = RestoreOutcome.Error;

            var itemContent = new ItemMajorContent(item);

            var processState = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State;

            // RecoveryDatabase is the step that settles an item, so only then does its outcome
            // become the process outcome and the item's FullSize get added to the process progress
            // value.
            if (actionType == ActionTypeEnum.RecoveryDatabase)
            {
                processState.Status.Outcome = item.State.Status.Outcome;
                processState.Progress.Value += item.FullSize;
            }

            // Last item check: with ItemMax 4, the item with Index 3 ends the whole process as
            // Completed with Error, and the timer is stopped.
            if (item.Index + 1 == ItemMax && actionType == ActionTypeEnum.RecoveryDatabase)
            {
                processState.Status.Type = RestoreStateType.Completed;
                processState.Status.Outcome = RestoreOutcome.Error;
                _timer.Dispose();
            }

            var majorState = new RestoreMajorContent
            {
                RestoreId = RestoreGuid,
                RestorePointId = RestorePointId,
                Actions = new List<ActionMajorContent> { actionContent },
                Items = new List<ItemMajorContent> { itemContent },
                State = new MajorState { Status = new Status { Type = processState.Status.Type, Outcome = processState.Status.Outcome } }
            };

            var restoreMessage = new WebSocketMessage<RestoreMajorContent>("restoreMajorUpdate", majorState);
            _messageDispatcher.Dispatch(restoreMessage, _userContext.UserId);
        }

        /// <summary>
        /// Convenience overload that records the error without an issue entry.
        /// </summary>
        public void ErrorCompletedStep(ActionTypeEnum actionType)
        {
            ErrorCompletedStep(actionType, null);
        }

        public void WarningCompletedStep(ActionTypeEnum actionType, StateEvent.IssueReason issueReason)
        {
            // Materialised first so the item outcome below can be recomputed from all this item's
            // actions, including the one marked Warning here.
            var currentItemAction = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Actions.Where(x => x.ItemId == ItemId).ToList();

            var restoreAction = currentItemAction.FirstOrDefault(x => x.Type.Name == actionType);

            if (restoreAction == null)
                return;

            restoreAction.State.Status.Type = RestoreStateType.Completed;
            restoreAction.State.Status.Outcome = RestoreOutcome.Warning;

            // A warning always carries a reason, so an issue entry is always added, unlike
            // ErrorCompletedStep.
            var issue = new StateEvent(StateEvent.IssueType.Warning, issueReason);

            if (restoreAction.State.Issues != null && restoreAction.State.Issues.Any())
            {
                restoreAction.State.Issues.Add(issue);
            }
            else
            {
                restoreAction.State.Issues = new List<StateEvent> { issue };
            }

            var actionContent = new ActionMajorContent(restoreAction)
            {
                State =
                {
                    Progress = null
                }
            };

            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);
            var warningCount = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.ActionOutcomeCounts;
            // Counted before the item check, as in ErrorCompletedStep.
            warningCount.Warnings++;
            if (item == null)
                return;

            item.State.Status.Type = RestoreStateType.Completed;
            // The item outcome combines its actions' outcomes rather than copying Warning, so one
            // failed action on the item is not hidden by a later warning.
            item.State.Status.Outcome = OutcomeConverter.GetOverallRestoreOutcome(currentItemAction.Select(x => x.State.Status.Outcome).ToList());

            var itemContent = new ItemMajorContent(item);

            var processState = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State;

            if (actionType == ActionTypeEnum.RecoveryDatabase)
            {
                processState.Status.Outcome = item.State.Status.Outcome;
                processState.Progress.Value += item.FullSize;
            }

            if (item.Index + 1 == ItemMax && actionType == ActionTypeEnum.RecoveryDatabase)
            {
                processState.Status.Type = RestoreStateType.Completed;
                // On the last item the process outcome is recombined from every item's outcome,
                // not just the current one.
                processState.Status.Outcome =
                    OutcomeConverter.GetOverallRestoreOutcome(_restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.Select(x => x.State.Status.Outcome).ToList());
                _timer.Dispose();
            }

            var majorState = new RestoreMajorContent
            {
                RestoreId = RestoreGuid,
                RestorePointId = RestorePointId,
                Actions = new List<ActionMajorContent> { actionContent },
                Items = new List<ItemMajorContent> { itemContent },
                State = new MajorState { Status = new Status { Type = processState.Status.Type, Outcome = processState.Status.Outcome } }
            };

            var restoreMessage = new WebSocketMessage<RestoreMajorContent>("restoreMajorUpdate", majorState);
            _messageDispatcher.Dispatch(restoreMessage, _userContext.UserId);
        }


        /// <summary>
        /// Marks an action Success, picking it the same way NewStep does but also requiring the
        /// type to match for log downloads. The item and process are closed only for the item's
        /// RecoveryDatabase action.
        /// </summary>
        public void SuccessfulCompletedStep(ActionTypeEnum actionType, long? fileId = null)
        {
            var currentItemAction = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Actions.Where(x => x.ItemId == ItemId).ToList();

            var restoreAction = actionType == ActionTypeEnum.TransactionLogBackupDownload && fileId != null ?
                currentItemAction.FirstOrDefault(x => x.Type.Params.FileId == fileId.Value && x.Type.Name == actionType) :
                currentItemAction.FirstOrDefault(x => x.Type.Name == actionType);

            // When the action is missing nothing changes, and no success is counted.
            if (restoreAction == null)
                return;
            restoreAction.State.Status.Type = RestoreStateType.Completed;
            restoreAction.State.Status.Outcome = RestoreOutcome.Success;

            var actionContent = new ActionMajorContent(restoreAction)
            {
                State =
                {
                    Progress = null
                }
            };

            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);

            if (item == null)
                return;

            // A finished differential restore pins item progress to Max, absorbing truncation from
            // the percent deltas. RecoveryDatabase closes the item, and other types leave item
            // state unchanged.
            switch (actionType)
            {
                case ActionTypeEnum.DifferentialBackupRestore:
                    item.State.Progress.Value = item.State.Progress.Max;
                    break;
                case ActionTypeEnum.RecoveryDatabase:

                    item.State.Status.Type = RestoreStateType.Completed;
                    item.State.Status.Outcome = OutcomeConverter.GetOverallRestoreOutcome(currentItemAction.Select(x => x.State.Status.Outcome).ToList());

                    break;
            }

            var itemContent = new ItemMajorContent(item)
            {
                State =
                {
                    Progress = null
                }
            };

            // Counted after the item check, so unlike errors and warnings a success is not counted
            // when the item is missing.
            var successCount = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.ActionOutcomeCounts;
            successCount.Successes++;

            var processState = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State;

            // On the last item, progress is forced to Max so the overall bar ends full whatever
            // the accumulated deltas reached.
            if (item.Index + 1 == ItemMax && actionType == ActionTypeEnum.RecoveryDatabase)
            {
                processState.Status.Type = RestoreStateType.Completed;
                processState.Progress.Value = processState.Progress.Max;
                processState.Status.Outcome = OutcomeConverter.GetOverallRestoreOutcome(_restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.Select(x => x.State.Status.Outcome).ToList());
            }

            var majorState = new RestoreMajorContent
            {
                RestoreId = RestoreGuid,
                RestorePointId = RestorePointId,
                Actions = new List<ActionMajorContent> { actionContent },
                State = new MajorState { Status = new Status { Type = processState.Status.Type, Outcome = processState.Status.Outcome } }
            };

            // Item content is sent only when the item itself was closed; intermediate successes
            // report just the action.
            if (actionType == ActionTypeEnum.RecoveryDatabase)
            {
                majorState.Items = new List<ItemMajorContent> { itemContent };
            }

            // The timer is disposed before dispatch, so no throttle tick runs after the final
            // message.
            if (item.Index + 1 == ItemMax && actionType == ActionTypeEnum.RecoveryDatabase)
            {
                _timer.Dispose();
            }

            var restoreMessage = new WebSocketMessage<RestoreMajorContent>("restoreMajorUpdate", majorState);
            _messageDispatcher.Dispatch(restoreMessage, _userContext.UserId);
        }

        /// <summary>
        /// Cancellation reports through a separate path: the memory status handler and a
        /// "restoreProgress" message keyed by DbName. The action, item and process states in
        /// ProcessStates are left unchanged.
        /// </summary>
        public void OperationCanceled()
        {
            _timer.Dispose();
            _memoryStatusHandler.UpdateStatus(new RestoreDbStatus(DbName, MessageType.OperationCanceled), RestoreGuid);

            var restoreProgressContent = new WebSocketMessage<RestoreProgressContent>("restoreProgress",
                new RestoreProgressContent(RestoreGuid, DbName, MessageType.OperationCanceled));

            _messageDispatcher.Dispatch(restoreProgressContent, _userContext.UserId);
        }

        /// <summary>
        /// Stores byte progress for a download action; a log download is matched by the FileId in
        /// the event args. The model is always updated, and only the message is throttled.
        /// </summary>
        private void DownloadProgressChanged(ActionTypeEnum actionType, object sender, ProgressCompleteEventArgs e)
        {
            var setActions = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Actions.Where(x => x.ItemId == ItemId && x.Type.Name == actionType);

            var restoreAction = actionType == ActionTypeEnum.TransactionLogBackupDownload ? setActions.FirstOrDefault(x => x.Type.Params.FileId == e.FileId) : setActions.FirstOrDefault();

            if (restoreAction == null)
            {
                return;
            }

            // Elapsed time since NewStep stamped Started; if NewStep was skipped, Started keeps
            // whatever value it already had.
            restoreAction.State.DurationSeconds = DateTime.Now.Subtract(restoreAction.State.Started).TotalSeconds;
            restoreAction.State.Progress.Max = e.TotalBytes;
            restoreAction.State.Progress.Unit = UnitEnum.Byte;
            restoreAction.State.Progress.Value = e.DownloadedBytes;

            var actionContent = new ActionMinorContent
            {
                Index = restoreAction.Index,
                Id = restoreAction.Id,
                State = new MinorState
                {
                    DurationSeconds = restoreAction.State.DurationSeconds,
                    Progress = new Progress()
                    {
                        Max = restoreAction.State.Progress.Max,
                        Unit = restoreAction.State.Progress.Unit,
                        Value = restoreAction.State.Progress.Value
                    },
                    Speed = e.Speed
                }
            };

            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);

            if (item == null)
            {
                return;
            }

            var processStateProgress = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.Progress;
            var actionOutcomeCounts = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.ActionOutcomeCounts;

            // An infinite speed is sent as null at the process level, while the action-level Speed
            // above keeps e.Speed unchanged.
            var speed = (double?)null;

            if (!double.IsInfinity(e.Speed))
            {
                speed = e.Speed;
            }

            var restoreMinorContent = new RestoreMinorContent
            {
                RestoreId = RestoreGuid,
                RestorePointId = RestorePointId,
                Actions = new List<ActionMinorContent> { actionContent },
                State = new MinorState
                {
                    ActionOutcomeCounts = actionOutcomeCounts,
                    Progress = processStateProgress,
                    Speed = speed
                }
            };

            // Checked after all state changes so the model stays current. With events at 0, 100
            // and 200 ms, the first is sent, and the next two are dropped until the flag is set
            // again.
            if (!_canSendDownloadProgress)
            {
                return;
            }

            var restoreMessage = new WebSocketMessage<RestoreMinorContent>("restoreMinorUpdate", restoreMinorContent);
            _messageDispatcher.Dispatch(restoreMessage, _userContext.UserId);
            _canSendDownloadProgress = false;
        }

        /// <summary>
        /// Stores a restore action's raw percent as its progress value, leaving Max and Unit as set
        /// elsewhere. The change since the last report is turned into bytes and added to both the
        /// item and process progress.
        /// </summary>
        private void RestoreProgressChanged(ActionTypeEnum actionType, object sender, PercentCompleteEventArgs e)
        {
            var restoreAction = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Actions.FirstOrDefault(x => x.ItemId == ItemId && x.Type.Name == actionType);

            if (restoreAction == null)
            {
                return;
            }

            restoreAction.State.DurationSeconds = DateTime.Now.Subtract(restoreAction.State.Started).TotalSeconds;
            restoreAction.State.Progress.Value = e.Percent;

            var actionContent = new ActionMinorContent
            {
                Index = restoreAction.Index,
                Id = restoreAction.Id,
                State = new MinorState
                {
                    DurationSeconds = restoreAction.State.DurationSeconds,
                    Progress = new Progress()
                    {
                        Max = restoreAction.State.Progress.Max,
                        Unit = restoreAction.State.Progress.Unit,
                        Value = restoreAction.State.Progress.Value
                    }
                }
            };

            var item = _restoreProcessStateHandler.ProcessStates[RestoreGuid].Items.FirstOrDefault(x => x.Id == ItemId);
            long localValue = 0;
            if (item == null)
                return;

            switch (actionType)
            {
                case ActionTypeEnum.FullBackupRestore:

                    if (item.FullSize != null)
                    {
                        // Multiplying before dividing keeps precision. With FullSize 1,000,000, a
                        // last percent of 20 and a new percent of 35: (15 × 1,000,000) / 100 =
                        // 150,000 bytes are added. Integer division truncates any remainder.
                        localValue = ((e.Percent - _lastPercentageRestoreValue) * (long)item.FullSize) / 100;
                    }
                    break;
                case ActionTypeEnum.DifferentialBackupRestore:

                    if (item.DiffSize != null)
                    {
                        localValue = ((e.Percent - _lastPercentageRestoreValue) * (long)item.DiffSize) / 100;
                    }
                    break;
                case ActionTypeEnum.TransactionLogBackupRestore:

                    if (item.LogSize != null)
                    {
                        localValue = ((e.Percent - _lastPercentageRestoreValue) * (long)item.LogSize) / 100;
                    }
                    break;
                default:
                    // Any other action type throws here, after the action's duration and percent
                    // have already been stored.
                    throw new ArgumentOutOfRangeException(nameof(actionType), actionType, null);
            }

            // Advanced even when the size is null, so a missing size adds 0 bytes and does not
            // carry the skipped percentage into the next report.
            _lastPercentageRestoreValue = e.Percent;

            item.State.Progress.Value += localValue;

            var itemContent = new ItemMinorContent
            {
                Id = ItemId,
                Index = item.Index,
                State = new MinorState
                {
                    Progress = new Progress()
                    {
                        Max = item.State.Progress.Max,
                        Unit = item.State.Progress.Unit,
                        Value = item.State.Progress.Value
                    }
                }
            };
            var processStateProgress = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.Progress;
            // The process progress gets the same byte delta as the item, so it tracks the sum
            // across items.
            processStateProgress.Value += localValue;

            var actionOutcomeCounts = _restoreProcessStateHandler.ProcessStates[RestoreGuid].State.ActionOutcomeCounts;

            var restoreMinorContent = new RestoreMinorContent
            {
                RestoreId = RestoreGuid,
                RestorePointId = RestorePointId,
                Actions = new List<ActionMinorContent> { actionContent },
                Items = new List<ItemMinorContent> { itemContent },
                State = new MinorState
                {
                    ActionOutcomeCounts = actionOutcomeCounts,
                    Progress = processStateProgress
                }
            };

            // Restore updates are not throttled, unlike downloads, so every percent event produces
            // a message.
            var restoreMessage = new WebSocketMessage<RestoreMinorContent>("restoreMinorUpdate", restoreMinorContent);
            _messageDispatcher.Dispatch(restoreMessage, _userContext.UserId);
        }

        public void Dispose()
        {
            // Null-conditional because StartProcess may never have created the timer.
            _timer?.Dispose();
        }
    }
}
