/*
 * Feeds state events straight to their Process method, together with a dictionary of items keyed
 * by StateItemId and an ActionsList. The tests then check the actions and item status that result.
 * Process takes the current action counter, and its result carries the updated ActionCounter,
 * which each test passes on to the next event. The first test follows an analysis action from
 * opening through a warning, then sends a missing-database error. The second sends a
 * FileUploadError for a file whose upload action is already open.
 */
using System;
using System.Collections.Generic;
using ApiControllers;
using CoreStructure;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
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
            // StateItemId, the dictionary key and the ids given to the events are all the same
            // Guid.
            var item = new ExtendedBackupUpdatableProcessedInfo(7, "db1", 0) { StateItemId = id };
            var storage = new Dictionary<Guid, ExtendedBackupUpdatableProcessedInfo> { [id] = item };
            var actions = new ActionsList();

            // The counter returned by each Process call is passed to the next one.
            var counter = new AnalysisStarted(id).Process(storage, actions, -1).ActionCounter;
            // A warning on the open analysis action adds an issue, but leaves both the action and
            // the item active.
            counter = new ErrorOrWarningInfo(id, Status.StatusOutcome.Warning, IssueReason.UnknownProblem, TypeName.Analysis).Process(storage, actions, counter).ActionCounter;

            var analysis = Assert.Single(actions);
            Assert.Equal(Status.StatusType.Active, analysis.State.Status.Type);
            Assert.Equal(IssueType.Warning, Assert.Single(analysis.Issues).Type);
            Assert.Equal(Status.StatusType.Active, item.ToItem().Status.Type);

            // A success reported on an action that collected a warning closes it as a warning.
            counter = new ErrorOrWarningInfo(id, Status.StatusOutcome.Success, IssueReason.UnknownProblem, TypeName.Analysis).Process(storage, actions, counter).ActionCounter;
            Assert.Equal(Status.StatusOutcome.Warning, analysis.State.Status.Outcome);
            // The action counts once, as completed with a warning, and not as a success.
            Assert.Equal(1, actions.ActionsCompletedWithWarning);
            Assert.Equal(0, actions.ActionsCompletedWithSuccess);

            // A missing database opens no action, but the item ends with an error.
            var result = new ErrorOrWarningInfo(id, Status.StatusOutcome.Error, IssueReason.DatabaseNotFound, TypeName.DatabaseBackup).Process(storage, actions, counter);
            // actions still holds only the analysis action, and the counter is unchanged, because
            // no database backup action was opened.
            Assert.Single(actions);
            Assert.Equal(counter, result.ActionCounter);
            Assert.Equal(Status.StatusOutcome.Error, item.ToItem().Status.Outcome);
        }

        [Fact]
        public void FileUploadError_WithoutAnEvent_ClosesTheUploadAsAnUnknownUploadError()
        {
            var id = Guid.NewGuid();
            var path = IBardLocalPath.Wrap(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "a.txt"), NLog.LogManager.CreateNullLogger());
            // The faked task reports the same path that identifies the upload action below.
            var task = new Fake<ITransferTask>().Set("LocalPath", path).Object;
            var group = new Fake<ITransferGroup>().Set("TransferGroupId", id).Object;
            var storage = new Dictionary<Guid, ExtendedBackupUpdatableProcessedInfo> { [id] = new ExtendedBackupUpdatableProcessedInfo(7, "a.txt", 0, true, Item.ItemType.File) };
            // An active FileUpload action, identified by the file's full path.
            var actions = new ActionsList { new BackupAction(id, 0, 1, TypeName.FileUpload, null, Status.ActiveStatus(), new LocalFIlePathActionIdentifier(path.FullPath)) };

            // No event is attached to the error, so Process closes the matching action with
            // UnknownErrorWhileUploadingFile.
            new FileUploadError(task, group).Process(storage, actions, 1);

            var upload = Assert.Single(actions);
            Assert.Equal(Status.StatusOutcome.Error, upload.State.Status.Outcome);
            Assert.Equal(IssueReason.UnknownErrorWhileUploadingFile, Assert.Single(upload.Issues).Reason);
        }
    }
}
