/*
 * Applies one transfer update to the backup state of an item, adding or updating its BackupAction
 * and updating its stored processed info. Process checks that the item is stored, then either
 * creates a new action via ShouldCreateNewAction and CreateAction, closing the previous action, or
 * updates the latest action of this type via ModifyAction. ModifyItem then updates item bytes,
 * outcome and status. Each step ORs UpdateType flags, and the result lists actions and items
 * needing major or minor updates. Subclasses set Id, ActionType and ItemErrorsAndWarning in their
 * constructors.
 */
using ApiControllers;
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.TransferTasksManagement;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    public abstract class DatabaseBackupTransferInfoBase : ITransferInfo, IHasGetSetId<Guid>
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long? _totalBytesB;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long? _sentBytesB;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TransferGroupOutcome? _outcome;

        /// <summary>
        /// Another name for Id; reading or writing either changes the same value.
        /// </summary>
        protected Guid TransferGroupId
        {
            get => this.Id;
            set => this.Id = value;
        }

        /// <summary>
        /// Every identity identifier equals any other, so actions match on item id alone.
        /// </summary>
        public DatabaseBackupTransferInfoBase()
        {
            ActionIdentifier = new IdentityActionIdentifier();
        }

        public long? TotalBytesB
        {
            get => _totalBytesB;
            protected set => _totalBytesB = value;
        }

        public long? SentBytesB
        {
            get => _sentBytesB;
            protected set => _sentBytesB = value;
        }

        public TransferGroupOutcome? Outcome
        {
            get => _outcome;
            protected set => _outcome = value;
        }

        public BackupAction.ActionType.TypeName ActionType { get; protected set; }

        public virtual StatusOutcome ItemErrorsAndWarning { get; protected set; }

        public UpdateType? ForceUpdate { get; protected set; }

        public IActionIdentifier ActionIdentifier { get; protected set; }

        public Guid Id { get; set; }

        /// <summary>
        /// An action belongs to this info when it has the same item id and an equal action
        /// identifier.
        /// </summary>
        public bool MatchesAction(BackupAction action)
        {
            return action.ItemId == Id && action.ActionIdentifier.Equals(this.ActionIdentifier);
        }

        /// <summary>
        /// Applies sent bytes and any error, warning or success outcome to the action and returns
        /// flags telling which updates this needs.
        /// </summary>
        protected virtual UpdateType ModifyAction(BackupAction actionToModify)
        {
            UpdateType updates = UpdateType.None;

            // Progress is updated only on actions that have one, which CreateAction gives to
            // FileUpload actions with a known total.
            if (this.SentBytesB.HasValue)
            {
                if (actionToModify.Progress != null)
                {
                    if (actionToModify.Progress.Value != this.SentBytesB.Value)
                    {
                        actionToModify.Progress.Value = this.SentBytesB.Value;
                        updates |= UpdateType.ActionMinor;
                        updates |= UpdateType.ItemMinor;
                    }
                }
            }

            if (this.ItemErrorsAndWarning == null)
            {
                return updates;
            }

            // Warnings do not close the action; they are recorded so a later Success completion
            // turns into Warning.
            if (this.ItemErrorsAndWarning.Status == Status.StatusOutcome.Warning)
            {
                actionToModify.Warnings.Add(this.ItemErrorsAndWarning);
                actionToModify.Issues.Add(new StateEvent(
                    StateEvent.IssueType.Warning,
                    this.ItemErrorsAndWarning.Reason));
              
                updates |= UpdateType.ItemMinor;
            }

            if (this.ItemErrorsAndWarning.Status == Status.StatusOutcome.Error)
            {
                // Major flags and Finished are set only when the action is still active; the error
                // issue and Error status are applied either way, and SetStatus counts the outcome
                // only once.
                if (actionToModify.State.Status.Type == Status.StatusType.Active)
                {
                    updates |= UpdateType.ItemMajor;
                    updates |= UpdateType.EmptyMinor;
                    updates |= UpdateType.ActionMajor;
                    actionToModify.Finished = DateTime.Now;
                }

                actionToModify.Issues.Add(new StateEvent(
                    StateEvent.IssueType.Error,
                    this.ItemErrorsAndWarning.Reason));
                    
                actionToModify.SetStatus(Status.CompletedStatus(Status.StatusOutcome.Error));
            }

            // A Success on an action that is already completed changes nothing and adds no flags.
            if (this.ItemErrorsAndWarning.Status == Status.StatusOutcome.Success)
            {
                if (actionToModify.State.Status.Type == Status.StatusType.Active)
                {
                    actionToModify.Finished = DateTime.Now;
                    if (actionToModify.Warnings.Any())
                    {
                        actionToModify.SetStatus(Status.CompletedStatus(Status.StatusOutcome.Warning));
                    }
                    else
                    {
                        actionToModify.SetStatus(Status.CompletedStatus(Status.StatusOutcome.Success));
                    }
                    updates |= UpdateType.ItemMinor;
                    updates |= UpdateType.ItemMajor;
                    updates |= UpdateType.ActionMajor;
                }
            }
        
            return updates;
        }

        /// <summary>
        /// Copies byte totals and the final outcome into the stored item and returns flags for the
        /// updates this needs.
        /// </summary>
        protected virtual UpdateType ModifyItem(ExtendedBackupUpdatableProcessedInfo item)
        {
            UpdateType updates = UpdateType.None;
            // Bytes are copied only when both sent and total are known and at least one differs
            // from the stored values.
            if (this.SentBytesB.HasValue && this.TotalBytesB.HasValue)
            {
                if (this.SentBytesB.Value != item.SentBytesB ||
                    this.TotalBytesB.Value != item.TotalBytesB)
                {
                    item.SentBytesB = this.SentBytesB.Value;
                    item.TotalBytesB = this.TotalBytesB.Value;
                    updates |= UpdateType.ItemMinor;
                }
            }

            // Only the first non-None outcome is kept; once the item has an outcome, later ones
            // are ignored.
            if (this.Outcome.HasValue && this.Outcome != TransferGroupOutcome.None)
            {
                if (item.Outcome == TransferGroupOutcome.None)
                {
                    item.Outcome = this.Outcome ?? TransferGroupOutcome.None;
                    item.ItemOutcomes.Add(Status.FromTransferGroupOutcome(this.Outcome ?? TransferGroupOutcome.None));
                    updates |= UpdateType.ItemMajor | UpdateType.EmptyMinor;
                }
            }

            if (this.ItemErrorsAndWarning != null)
            {
                // An error without a transfer outcome marks the item Error only if no outcome was
                // set, and adds no ItemOutcomes entry.
                if (item.Outcome == TransferGroupOutcome.None)
                {
                    if (this.ItemErrorsAndWarning.Status == Status.StatusOutcome.Error)
                    {
                        item.Outcome = TransferGroupOutcome.Error;
                        updates |= UpdateType.ItemMajor;
                    }
                }
            }

            // Every Analysis info marks the item active again, whatever its earlier status.
            if (this.ActionType == TypeName.Analysis)
            {
                item.Status = Status.ActiveStatus();
            }

            return updates;
        }

        /// <summary>
        /// Starts a new action when the item has no matching action, or when its latest matching
        /// action by AllActionsIndex has another type. With a latest DatabaseServerConnection and
        /// an incoming DatabaseBackup this returns true; another DatabaseServerConnection returns
        /// false. An item missing from stateDict gives false.
        /// </summary>
        protected virtual bool ShouldCreateNewAction(IList<BackupAction> actions, IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> stateDict) // compare this to previous action
        {
            if (stateDict.TryGetValue(Id, out ExtendedBackupUpdatableProcessedInfo item))
            {
                var sameActions = actions.Where(this.MatchesAction);
                if (sameActions.Count() == 0)
                {
                    return true;
                }

                if (sameActions.OrderByDescending(x => x.AllActionsIndex).First().Type.Name != this.ActionType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With no type given, returns the item's latest matching action of any type.
        /// </summary>
        protected BackupAction GetLastAction(ActionsList actions, ActionType.TypeName? actionType = null)
        {
            return actions.GetLastAction(this.Id,this.ActionIdentifier, actionType);
        }

        /// <summary>
        /// Analysis actions get analysis params and all others database params, both built from the
        /// stored database name.
        /// </summary>
        protected virtual object GetActionParams(ExtendedBackupUpdatableProcessedInfo state)
        {
            if (ActionType == TypeName.Analysis)
            {
                return new AnalysisParams<string>(state.DatabaseName);
            }
            else
            {
                return new DatabaseActionParams<string>(state.DatabaseName);
            }
        }

        /// <summary>
        /// Returns the updated action counter and update flags with the affected actions and items.
        /// When Id is not stored, only ForceUpdate flags and the unchanged counter are returned.
        /// </summary>
        public virtual IItemsActionsInformation Process(IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> stateStorage, ActionsList actions, int actionCounter)
        {
            ProcessStateElements state = new ProcessStateElements(actionCounter);
            UpdateType updateType = UpdateType.None;

            // Subclasses can force update flags to be reported even when nothing changes.
            if (this.ForceUpdate.HasValue)
            {
                updateType |= this.ForceUpdate.Value;
            }

            if (stateStorage.TryGetValue(Id, out ExtendedBackupUpdatableProcessedInfo item))
            {
                bool createNewAction = ShouldCreateNewAction(actions, stateStorage);

                if (createNewAction)
                {
                    // The counter is raised before creating the action so the new action gets the
                    // next AllActionsIndex; it is lowered back if no action is added.
                    actionCounter++;
                    BackupAction backupAction = CreateAction(actionCounter, GetActionParams(item), item.BusinessId.ToString(), actions);
                    
                    // Looked up before the new action is added, so this is the item's previous
                    // action.
                    var oldAction = GetLastAction(actions);
                    if (oldAction != null)
                    {
                        // A previous action still active is closed as Success, or Warning if it
                        // collected warnings, before this info's outcome is applied to it.
                        if (oldAction.State.Status.Type == Status.StatusType.Active)
                        {
                            updateType |= oldAction.MarkAsCompleted(Status.StatusOutcome.Success);
                        }

                        // The progress and outcome of this info go to the previous action, not to
                        // the newly created one.
                        updateType |= ModifyAction(oldAction);
                        state.AddAction(oldAction, updateType);
                    }

                    if (backupAction != null && backupAction.Type.Name != TypeName.None)
                    {
                        // When the stored item has no actions yet, adding its first action is
                        // reported as an item major update.
                        if (stateStorage.Values.Where(x => x.StateItemId == Id).Any() &&
                            !actions.Where(x => x.ItemId == Id).Any())
                        {
                            updateType |= UpdateType.ItemMajor;
                        }

                        actions.Add(backupAction);
                        state.ActionsToMajor.Add(backupAction);
                    }
                    else
                    {
                        // CreateAction returned null for a DatabaseNotFound error, or the type is
                        // None, so the counter goes back to its old value.
                        actionCounter--;
                    }
                }
                else
                {
                    // Updates only the latest action of this type, leaving later actions of other
                    // types untouched.
                    var action = GetLastAction(actions, ActionType); // only last action of specific type
                    if (action == null)
                    {
                        _logger.Warn("{message} {itemId} {actionIndex}", "Action not found", Id);
                    }

                    updateType |= ModifyAction(action);
                    state.AddAction(action, updateType);
                }

                // The stored item is updated whether an action was created or modified.
                updateType |= ModifyItem(item);
                if ((updateType & UpdateType.ItemMajor) == UpdateType.ItemMajor ||
                    (updateType & UpdateType.ItemMinor) == UpdateType.ItemMinor)
                {
                    // SingleOrDefault throws InvalidOperationException if two stored entries share
                    // this StateItemId.
                    var itemProcessed = stateStorage.Values.SingleOrDefault(x => x.StateItemId == Id);
                    if (itemProcessed != null)
                    {
                        if ((updateType & UpdateType.ItemMajor) == UpdateType.ItemMajor)
                        {
                            state.InfoToMajor.Add(itemProcessed);
                        }

                        if ((updateType & UpdateType.ItemMinor) == UpdateType.ItemMinor)
                        {
                            state.InfoToMinor.Add(itemProcessed);
                        }
                    }
                }
            }

            state.ActionCounter = actionCounter;
            state.UpdateType = updateType;

            return state;
        }

        /// <summary>
        /// Builds the action without adding it to the list; returns null to skip it when the error
        /// reason is DatabaseNotFound.
        /// </summary>
        protected virtual BackupAction CreateAction(int index, object extraData, string businessId, ActionsList allActions)
        {
            object actionParams = null;
            // NewDatabasesCheck actions never carry params, whatever GetActionParams returned.
            if (ActionType != TypeName.NewDatabasesCheck)
            {
                actionParams = extraData;
            }
            Status initialStatus = Status.ActiveStatus();

            // An Error info starts the action already completed with Error, so it never appears
            // active.
            if (this.ItemErrorsAndWarning != null)
            {
                if (this.ItemErrorsAndWarning.Status == Status.StatusOutcome.Error)
                {
                    initialStatus = Status.CompletedStatus(Status.StatusOutcome.Error);

                    switch (this.ItemErrorsAndWarning.Reason)
                    {
                        case StateEvent.IssueReason.DatabaseNotFound:
                            return null;
                    }
                }
            }

            var action = new BackupAction(ActionType, actionParams, initialStatus, this.ActionIdentifier)
            {
                ItemId = Id,
                AllActionsIndex = index,
                Index = GetNewActionIndex(allActions)
            };

            // Upload progress counts bytes from 0 up to the known total; without a total the
            // action has no progress.
            if (ActionType == TypeName.FileUpload)
            {
                if (this.TotalBytesB.HasValue)
                {
                    action.Progress = new Progress() { Value = 0, Max = TotalBytesB.Value, Unit = Progress.ProgressUnit.Byte};
                }
            }

            return action;
        }

        /// <summary>
        /// The next display index follows the highest in the list, which reads MaxActionIndex
        /// before the new action is added.
        /// </summary>
        protected virtual int GetNewActionIndex(ActionsList allActions)
        {
            return allActions.MaxActionIndex + 1;
        }
    }
}
