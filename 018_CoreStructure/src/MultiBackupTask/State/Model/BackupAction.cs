/*
 * Represents one step of an item's backup, such as analysis, compression or upload, with its
 * timing, status, progress, warnings and issues. The constructors stamp Started, and State packs
 * status, elapsed seconds, progress and issues into an ActionMajorUpdateState. SetStatus and
 * MarkAsCompleted both end in EnsureOutcomeIsSavedInActionsList. Once SetActionsList has attached
 * an ActionsList, that method adds the finished outcome to the list's error, warning or success
 * count at most once per action. ConvertFromTransferGroupDetailedStatus maps detailed transfer
 * statuses onto the action type names.
 */
using ApiControllers;
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.TransferTasksManagement;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType;

namespace CoreStructure.MultiBackupTask.State.Model
{
    public class BackupAction
    {
        public Guid ItemId { get; set; }

        /// <summary>
        /// Position among all actions of the run; DatabaseBackupTransferInfoBase uses it to find an
        /// item's latest action.
        /// </summary>
        [JsonIgnore]
        public int AllActionsIndex { get; set; }

        public int Index { get; set; }

        public ActionType Type { get; set; }

        /// <summary>
        /// Measures from Started to Finished, or to now while unfinished, truncating fractions;
        /// Started 10:00:00 and Finished 10:01:30.9 give 90.
        /// </summary>
        private long GetDurationSeconds()
        {
            DateTime end = this.Finished.HasValue ? this.Finished.Value : DateTime.Now;

            return (long)end.Subtract(this.Started).TotalSeconds;
        }

        public DateTime Started { get; set; }

        private Status Status { get; set; }

        /// <summary>
        /// Finished is stamped only for a Completed status; other statuses leave it as it was.
        /// </summary>
        public void SetStatus(Status newStatus)
        {
            this.Status = newStatus;

            if (this.Status.Type == Status.StatusType.Completed)
            {
                this.Finished = DateTime.Now;
            }

            // Runs after every status change, so an action that reaches Completed here is counted
            // in its list, and later calls add nothing.
            EnsureOutcomeIsSavedInActionsList();
        }

        public DateTime? Finished { get; set; }

        [JsonIgnore]
        public Progress Progress { get; set; }

        /// <summary>
        /// Built anew on each read, so the duration of a running action grows between reads; an
        /// empty Issues list is passed as null.
        /// </summary>
        public ActionMajorUpdateState State => new ActionMajorUpdateState(
                    this.Status, 
                    this.GetDurationSeconds(), 
                    this.Progress,
                    Issues.Any() ? Issues : null);

        public object Params { get; set; }

        [JsonIgnore]
        public Guid ActionId { get; set; } = Guid.NewGuid();

        [JsonIgnore]
        public TransferInfo.IActionIdentifier ActionIdentifier { get; } = new TransferInfo.IdentityActionIdentifier();

        [JsonIgnore]
        public List<StatusOutcome> Warnings = new List<StatusOutcome>();

        [JsonIgnore]
        public List<StateEvent> Issues = new List<StateEvent>();

        /// <summary>
        /// Guards against counting one action's outcome twice when its status is set repeatedly.
        /// </summary>
        [JsonIgnore]
        private bool _outcomeSavedInActionsList = false;

        [JsonIgnore]
        private ActionsList _associatedActionsList = null;

        /// <summary>
        /// The params object goes into Type.Params; the Params property of the action is not set
        /// here.
        /// </summary>
        public BackupAction(TypeName actionType, object paramsObject, Status status, TransferInfo.IActionIdentifier actionIdentifier)
        {
            this.Started = DateTime.Now;
            this.Type = new ActionType(actionType, paramsObject);
            this.Status = status;
            this.ActionIdentifier = actionIdentifier;
        }

        /// <summary>
        /// Runs the basic constructor first, then fills in the item and both index positions.
        /// </summary>
        public BackupAction(Guid itemId, int index, int allActionsIndex, TypeName actionType, object paramsObject, Status status, TransferInfo.IActionIdentifier actionIdentifier) : this(actionType, paramsObject, status, actionIdentifier)
        {
            AllActionsIndex = allActionsIndex;
            Index = index;
            ItemId = itemId;
        }

        public UpdateType MarkAsCompleted(Status.StatusOutcome outcome)
        {
            // A requested Success becomes Warning when warnings were collected; Error and other
            // outcomes are kept as given.
            if (outcome == Status.StatusOutcome.Success)
            {
                if (this.Warnings.Any())
                {
                    this.Status = Status.CompletedStatus(Status.StatusOutcome.Warning);
                }
                else
                {
                    this.Status = Status.CompletedStatus(Status.StatusOutcome.Success);
                }
            }
            else
            {
                this.Status = Status.CompletedStatus(outcome);
            }

            // Always restamps Finished, even when the action had already been completed.
            this.Finished = DateTime.Now;

            EnsureOutcomeIsSavedInActionsList();
            // Tells the caller that the action's major state changed and that an empty minor
            // update is due.
            return UpdateType.ActionMajor | UpdateType.EmptyMinor;
        }

        /// <summary>
        /// Any detailed status without a case here throws NotSupportedException, so new statuses
        /// need a mapping.
        /// </summary>
        public static TypeName ConvertFromTransferGroupDetailedStatus(TransferGroupDetailedStatus detailedStatus)
        {
            switch (detailedStatus)
            {
                case TransferGroupDetailedStatus.Analyzing:
                    return TypeName.Analysis;
                case TransferGroupDetailedStatus.Compresion:
                    return TypeName.Compression;
                case TransferGroupDetailedStatus.ConnectingToSQLServer:
                    return TypeName.DatabaseServerConnection;
                case TransferGroupDetailedStatus.MakingDump:
                    return TypeName.DatabaseBackup;
                case TransferGroupDetailedStatus.LocalBackup:
                    return TypeName.LocalBackup;
                case TransferGroupDetailedStatus.Transferring:
                    return TypeName.FileUpload;
                case TransferGroupDetailedStatus.WaitingForTransfer:
                    return TypeName.WaitingForTransfer;
                case TransferGroupDetailedStatus.None:
                    return TypeName.None;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The list can be bound only once; a second call throws, even with the same list.
        /// </summary>
        public void SetActionsList(ActionsList actionsList)
        {
            if(_associatedActionsList != null) { throw new Exception("Actions list already set"); }

            _associatedActionsList = actionsList;
        }

        /// <summary>
        /// Returns without counting when the action is WaitingForTransfer, has no list, has no
        /// status, is not Completed, has no outcome, or was already counted. An action completed
        /// before its list was attached is counted only when this method is called again
        /// afterwards.
        /// </summary>
        public void EnsureOutcomeIsSavedInActionsList()
        {
            if (this.Type.Name == TypeName.WaitingForTransfer)
            {
                return;
            }

            if (_associatedActionsList == null)
            {
                return;
            }

            if (this.Status == null)
            {
                return;
            }

            if (this.Status.Type != Status.StatusType.Completed)
            {
                return;
            }

            if(!this.Status.Outcome.HasValue)
            {
                return;
            }

            if (_outcomeSavedInActionsList)
            {
                return;
            }
            
            // Outcomes other than Error, Warning and Success increment nothing, but the action is
            // still marked as counted below.
            switch (this.Status.Outcome.Value)
            {
                case Status.StatusOutcome.Error:
                    _associatedActionsList.IncrementErrors();
                    break;
                case Status.StatusOutcome.Warning:
                    _associatedActionsList.IncrementWarnings();
                    break;
                case Status.StatusOutcome.Success:
                    _associatedActionsList.IncrementSuccesses();
                    break;
            }

            _outcomeSavedInActionsList = true;
        }

        /// <summary>
        /// Pairs a type name with its parameters; the name cannot change after construction.
        /// </summary>
        public class ActionType
        {
            public readonly TypeName Name;
            public object Params { get; set; }

            public ActionType(TypeName typeName, object paramsObject)
            {
                Name = typeName;
                Params = paramsObject;
            }

            public enum TypeName
            {
                Analysis,
                FileDownload,
                DatabaseBackup,
                LocalBackup,
                FileUpload,
                Unknown,
                DatabaseServerConnection,
                Compression,
                None,
                WaitingForTransfer,
                BackupVerification,
                DbIntegrityCheck,
                DbIsZeroCheck,
                Queued,
                NewDatabasesCheck,
                BackupScopeValidation,
                Cancelled,
                CheckAvailableDriveSpace,
                FileBackup,
                FINALIZE,
                ChecksumBackupDatabaseAction
            }
        }
    }
}
