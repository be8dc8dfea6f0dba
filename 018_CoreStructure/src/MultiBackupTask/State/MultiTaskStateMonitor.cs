/*
 * Tracks the state of a multi-item backup task. Transfer-group ids are mapped to stored business
 * ids and from there to internal state item ids. StateChanged is the main path: it rewrites the
 * message id, lets the message process itself against the shared state dictionary and ActionsList,
 * then passes the changed items and actions to the subclass as major and minor updates. After that
 * it records the error and warning outcomes and reasons of completed actions, keyed by remote item
 * id. SetStatusFinished derives the final task outcome from the items' outcomes. AddMapping must
 * register a transfer-group id before any message carrying it arrives.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using ApiControllers;
using CoreStructure.MultiBackupTask.State.Model;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.TransferTasksManagement;
using NLog;

namespace CoreStructure.MultiBackupTask.State
{
    public abstract class MultiTaskStateMonitor<StoredItemId, ItemStateMessage>: IMultiItemStateMonitor<Guid, StoredItemId, ItemStateMessage> where StoredItemId: IEquatable<StoredItemId> where ItemStateMessage: Model.TransferInfo.ITransferInfo
    {
        protected readonly ILogger _logger;
        /// <summary>
        /// Supplied by the subclass; entries are matched to state entries and actions through
        /// ProcessItemId.
        /// </summary>
        protected abstract List<Model.Item> Items { get; }
        /// <summary>
        /// The actions argument may be null, because SetStatusFinished passes null here.
        /// </summary>
        protected abstract void SendMajorUpdate(List<BackupAction> lists, List<Model.Item> items);
        protected abstract void SendMinorUpdate(List<BackupAction> lists, List<Model.Item> items);
        public bool FeatureLimitReachedExceptionOccurred { get; set; }
        protected readonly ConcurrentDictionary<Guid, StoredItemId> _businessIdByTransferGroupId = new ConcurrentDictionary<Guid, StoredItemId>();
        /// <summary>
        /// The constructor replaces this initial value with a plain Dictionary built from the
        /// initial state.
        /// </summary>
        protected readonly IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> _stateByInternalItemId = new ConcurrentDictionary<Guid, ExtendedBackupUpdatableProcessedInfo>();
        protected readonly ActionsList Actions = new ActionsList();
        /// <summary>
        /// Sets of item ids whose completed actions ended with an error or a warning; they are
        /// filled in StateChanged.
        /// </summary>
        protected readonly HashSet<Guid> FinishedWithErrors = new HashSet<Guid>();
        protected readonly HashSet<Guid> finishedWithWarnings = new HashSet<Guid>();
        protected readonly HashSet<Guid> ItemsWithUploadAction = new HashSet<Guid>();
        /// <summary>
        /// Keyed by the remote item id parsed from Item.BusinessId; each value accumulates the
        /// issue reasons of distinct failed actions.
        /// </summary>
        private readonly Dictionary<long, List<IssueReason>> BackupErrorReasons = new Dictionary<long, List<IssueReason>>();
        private readonly Dictionary<long, List<IssueReason>> BackupWarningReasons = new Dictionary<long, List<IssueReason>>();
        /// <summary>
        /// Action ids whose reasons were already recorded, so a completion reported in several
        /// messages adds its reasons only once.
        /// </summary>
        private readonly HashSet<Guid> ActionsWithErrors = new HashSet<Guid>();
        private readonly HashSet<Guid> ActionsWithWarnings = new HashSet<Guid>();
        /// <summary>
        /// A fresh id per monitor. GetProcessItemId passes it through unchanged, and
        /// SetStatusFinished looks it up in the state dictionary for an error outcome.
        /// </summary>
        public Guid MultiTaskActionsItemId { get; } = Guid.NewGuid();
        protected Status _actualStatus = Status.ActiveStatus();
        /// <summary>
        /// Passed into each message's Process call and replaced by the counter that call returns.
        /// </summary>
        private int _actionCounter = -1;
        private int _actionIndex = -1;

        protected MultiTaskStateMonitor(IList<ExtendedBackupUpdatableProcessedInfo> initialState, ILogger logger)
        {
            _logger = logger;
            // ToDictionary throws ArgumentException if two initial entries share a StateItemId.
            this._stateByInternalItemId = initialState.ToDictionary(x => x.StateItemId);
        }

        /// <summary>
        /// Guid.Empty and MultiTaskActionsItemId are returned as they are. Any other id goes from
        /// transfer group to business id to the single state entry with that business id. An
        /// unmapped id throws KeyNotFoundException, and zero or several matching entries make
        /// Single throw.
        /// </summary>
        protected Guid GetProcessItemId(Guid maybeTransferGroupId)
        {
            if (maybeTransferGroupId == Guid.Empty || maybeTransferGroupId == MultiTaskActionsItemId)
            {
                return maybeTransferGroupId;
            }

            var businessId = this._businessIdByTransferGroupId[maybeTransferGroupId];
            return this._stateByInternalItemId.Values.Single(x => x.BusinessId.Equals(businessId)).StateItemId;
        }

        public virtual void AddMapping(Guid itemId, StoredItemId representedStateId)
        {
            this._businessIdByTransferGroupId[itemId] = representedStateId;
        }

        /// <summary>
        /// Starts from Success. Any Warning outcome, or the feature-limit flag when at least one
        /// outcome exists, gives Warning. Any Error outcome, or the flag with no outcomes, gives
        /// Error. A Success result is still turned into Error if the task-level actions entry ended
        /// with Error. For example, {Success, Warning} gives Warning and {Warning, Error} gives
        /// Error.
        /// </summary>
        public virtual Status SetStatusFinished()
        {
            try
            {
                var outcomes = Items.Select(x => x.Status.Outcome!.Value).ToImmutableHashSet();
                this._logger.Info("{message}{itemsOutcomes}", "Setting task status to finished", outcomes);
                var status = Status.StatusOutcome.Success;
                if (outcomes.Any(x => x == Status.StatusOutcome.Warning || FeatureLimitReachedExceptionOccurred)) status = Status.StatusOutcome.Warning;
                if ((FeatureLimitReachedExceptionOccurred && outcomes.Count == 0) || outcomes.Any(x => x == Status.StatusOutcome.Error)) status = Status.StatusOutcome.Error;
                if (status == Status.StatusOutcome.Success && _stateByInternalItemId.TryGetValue(MultiTaskActionsItemId, out var actionItem) && actionItem.Outcome == TransferGroupOutcome.Error) status = Status.StatusOutcome.Error;
                this._actualStatus = Status.CompletedStatus(status);
            }
            catch (Exception e)
            {
                // An item whose Outcome is null makes Value throw, which lands here and completes
                // the task with Error.
                this._logger.Error(e, "{message}", "Error when calculating final status of multi task");
                this._actualStatus = Status.CompletedStatus(Status.StatusOutcome.Error);
            }
            // Sent in both the normal and the failure case, so subscribers always receive the
            // final status with all items.
            SendMajorUpdate(null, Items);
            return this._actualStatus;
        }

        public virtual void StateChanged(ItemStateMessage updateMessage)
        {
            // The id is rewritten before Process, so the message works with internal state item
            // ids and not transfer-group ids.
            updateMessage.Id = this.GetProcessItemId(updateMessage.Id);
            var items = new List<Model.Item>();
            var minorItems = new List<Model.Item>();
            var itemsActionsInfo = updateMessage.Process(this._stateByInternalItemId, Actions, this._actionCounter);
            if (itemsActionsInfo.ActionCounter < this._actionCounter)
            {
                this._logger.Warn("{message} {returnedActionCounter} {actualActionCounter}", "Decreasing action counter", itemsActionsInfo.ActionCounter, this._actionCounter);
            }
            // The returned counter is adopted even when it is lower; that case is only logged.
            this._actionCounter = itemsActionsInfo.ActionCounter;
            var updateType = itemsActionsInfo.UpdateType;

            // Keeps the items whose ProcessItemId appears among the state entries the message
            // reported as changed.
            items = this.Items.Where(x => itemsActionsInfo.GetItemsMajor().Select(info => info.StateItemId).Contains(x.ProcessItemId)).ToList();
            minorItems = this.Items.Where(x => itemsActionsInfo.GetItemsMinor().Select(info => info.StateItemId).Contains(x.ProcessItemId)).ToList();
            // With the SendAllItemsMajor flag, the selection is replaced by every item except
            // those with an empty ProcessItemId.
            if ((updateType & UpdateType.SendAllItemsMajor) == UpdateType.SendAllItemsMajor)
            {
                items.Clear();
                items.AddRange(this.Items.Where(x => x.ProcessItemId != Guid.Empty));
            }
            if (itemsActionsInfo.GetActionsMajor().Any() || items.Any())
            {
                this.SendMajorUpdate(itemsActionsInfo.GetActionsMajor().ToList(), items);
            }
            // The EmptyMinor flag forces a minor update even when there are no minor actions or
            // items.
            if (itemsActionsInfo.GetActionsMinor().Any() || minorItems.Any() || (updateType & UpdateType.EmptyMinor) == UpdateType.EmptyMinor)
            {
                this.SendMinorUpdate(itemsActionsInfo.GetActionsMinor().ToList(), minorItems);
            }
            // Failures in this bookkeeping, such as a non-numeric BusinessId or no item matching
            // an action, are only logged and do not undo the updates already sent.
            try
            {
                // Distinct keeps an action listed in both the major and the minor set from being
                // counted twice in one message.
                List<BackupAction> backupActions = itemsActionsInfo.GetActionsMajor().Concat(itemsActionsInfo.GetActionsMinor()).Where(a => a != null).Distinct().ToList();
                foreach (var action in backupActions.Where(a => a.State?.Status?.Type == Status.StatusType.Completed))
                {
                    var businessId = action.ItemId;
                    var outcome = action.State.Status.Outcome;
                    // Items are matched by ProcessItemId against the action's ItemId; the item's
                    // BusinessId must parse as a long to key the reason dictionaries.
                    Item item = Items.First(x => x.ProcessItemId == businessId);
                    long remoteItemId = long.Parse(item.BusinessId);
                    IEnumerable<IssueReason> reasons = action.Issues.Select(i => i.Reason);
                    // Only Error and Warning are recorded; other outcomes are ignored here.
                    switch (outcome)
                    {
                        case Status.StatusOutcome.Error:
                            this.FinishedWithErrors.Add(businessId);
                            if (ActionsWithErrors.Add(action.ActionId))
                                AddReasons(BackupErrorReasons, remoteItemId, reasons); break;
                        case Status.StatusOutcome.Warning:
                            this.finishedWithWarnings.Add(businessId);
                            if (ActionsWithWarnings.Add(action.ActionId))
                                AddReasons(BackupWarningReasons, remoteItemId, reasons); break;
                    }
                }

                // Marks each item with at least one file upload action in this message's actions.
                foreach (var businessId in backupActions.Where(a => a.Type.Name == BackupAction.ActionType.TypeName.FileUpload).Select(a => a.ItemId).Distinct())
                {
                    this.ItemsWithUploadAction.Add(businessId);
                }
            }
            catch (Exception e)
            {
                this._logger.Warn(e, "{message}", "State monitor error when storing information about finished items or upload actions");
            }
        }

        protected void DoExtendState(IList<ExtendedBackupUpdatableProcessedInfo> stateAddedBackups)
        {
            // Max throws InvalidOperationException if the state dictionary is empty.
            var index = this._stateByInternalItemId.Values.Max(x => x.Index);
            foreach (var addedBackupId in stateAddedBackups)
            {
                index++;
                // An added entry whose StateItemId already exists overwrites the old entry.
                this._stateByInternalItemId[addedBackupId.StateItemId] = addedBackupId;
            }
        }

        /// <summary>
        /// Exactly one state entry must carry the remote id, otherwise Single throws. Status and
        /// outcome are copied from the argument, and Error is appended to the entry's item outcomes
        /// whatever the copied outcome is.
        /// </summary>
        protected void DoUpdateStateByRemoteId(ExtendedBackupUpdatableProcessedInfo stateAddedBackups, long remoteId)
        {
            var item = this._stateByInternalItemId.Single(x => x.Value.RemoteBackupId == remoteId);
            item.Value.Status = stateAddedBackups.Status;
            item.Value.Outcome = stateAddedBackups.Outcome;
            item.Value.ItemOutcomes.Add(Status.StatusOutcome.Error);
        }

        /// <summary>
        /// Returns Dictionary of Errors with respective item ids
        /// </summary>
        public Dictionary<long, List<IssueReason>> GetBackupErrorReasons()
        {
            // Returns the live dictionary, so callers see later additions and share the same
            // lists.
            return BackupErrorReasons;
        }

        /// <summary>
        /// Returns Dictionary of Warnings with respective item ids
        /// </summary>
        public Dictionary<long, List<IssueReason>> GetBackupWarnReasons()
        {
            return BackupWarningReasons;
        }

        public abstract RecentState GetRecentState();

        /// <summary>
        /// Appends to the key's existing list or creates a new one. For example, reasons [A] and
        /// then [B] for key 42 give {42: [A, B]}.
        /// </summary>
        private void AddReasons(IDictionary<long, List<IssueReason>> dict, long key, IEnumerable<IssueReason> reasons)
        {
            if (dict.TryGetValue(key, out List<IssueReason> val))
                val.AddRange(reasons);
            else dict[key] = new List<IssueReason>(reasons);
        }
    }
}
