using System;
using System.Collections.Generic;
using ApiControllers;
using CoreStructure;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using Xunit;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using TypeName = CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType.TypeName;

namespace Tests.Core
{
    public class TransferInfoTests
    {
        [Fact]
        public void DatabaseEvents_OpenAndCloseActions_AndAnErrorEndsTheItem()
        {
            var id = Guid.NewGuid();
            // StateItemId must match the storage key, since events find the item by that Guid.
            var item = new ExtendedBackupUpdatableProcessedInfo(7, "db1", 0) { StateItemId = id };
            var storage = new Dictionary<Guid, ExtendedBackupUpdatableProcessedInfo> { [id] = item };
            var actions = new ActionsList();

            // The counter starts at -1, and each event returns the counter that the next one must
            // be given.
            var counter = new AnalysisStarted(id).Process(storage, actions, -1).ActionCounter;
            // A warning on the open analysis adds an issue but leaves both the action and the item
            // active.
            counter = new ErrorOrWarningInfo(id, Status.StatusOutcome.Warning, IssueReason.UnknownProblem, TypeName.Analysis).Process(storage, actions, counter).ActionCounter;

            var analysis = Assert.Single(actions);
            Assert.Equal(Status.StatusType.Active, analysis.State.Status.Type);
            Assert.Equal(IssueType.Warning, Assert.Single(analysis.Issues).Type);
            Assert.Equal(Status.StatusType.Active, item.ToItem().Status.Type);

            // A success reported on an action that collected a warning closes it as a warning.
            counter = new ErrorOrWarningInfo(id, Status.StatusOutcome.Success, IssueReason.UnknownProblem, TypeName.Analysis).Process(storage, actions, counter).ActionCounter;
            Assert.Equal(Status.StatusOutcome.Warning, analysis.State.Status.Outcome);
            Assert.Equal(1, actions.ActionsCompletedWithWarning);
            Assert.Equal(0, actions.ActionsCompletedWithSuccess);

            // A missing database opens no action, but the item ends with an error.
            var result = new ErrorOrWarningInfo(id, Status.StatusOutcome.Error, IssueReason.DatabaseNotFound, TypeName.DatabaseBackup).Process(storage, actions, counter);
            // The action count and the counter are both unchanged because no action was opened.
            Assert.Single(actions);
            Assert.Equal(counter, result.ActionCounter);
            Assert.Equal(Status.StatusOutcome.Error, item.ToItem().Status.Outcome);
        }
    }
}
