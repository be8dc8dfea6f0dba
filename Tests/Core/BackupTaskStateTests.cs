using System;
using System.Collections.Generic;
using System.Linq;
using ApiControllers;
using CoreStructure;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.TransferTasksManagement;
using NLog;
using Xunit;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using TypeName = CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType.TypeName;

namespace Tests.Core
{
    public class BackupTaskStateTests
    {
        private class RecordingMonitor : MultiTaskStateMonitor<long, CoreStructure.MultiBackupTask.State.Model.TransferInfo.ITransferInfo>
        {
            public readonly List<List<Item>> MajorUpdates = new List<List<Item>>();

            public RecordingMonitor(params ExtendedBackupUpdatableProcessedInfo[] items)
                : base(items, LogManager.CreateNullLogger())
            {
            }

            protected override List<Item> Items => _stateByInternalItemId.Values.Where(x => x.SeenInItems).Select(x => x.ToItem()).ToList();
            protected override void SendMajorUpdate(List<BackupAction> actions, List<Item> items) => MajorUpdates.Add(items);
            protected override void SendMinorUpdate(List<BackupAction> actions, List<Item> items) { }
            public override RecentState GetRecentState() => null;
        }

        private static RecordingMonitor StartTwoDatabases(Guid groupA, Guid groupB)
        {
            var monitor = new RecordingMonitor(new ExtendedBackupUpdatableProcessedInfo(1, "a", 0), new ExtendedBackupUpdatableProcessedInfo(2, "b", 1));
            monitor.AddMapping(groupA, 1);
            monitor.AddMapping(groupB, 2);
            foreach (var group in new[] { groupA, groupB })
            {
                monitor.StateChanged(new ErrorOrWarningInfo(group, Status.StatusOutcome.Success, IssueReason.UnknownProblem, TypeName.Analysis));
            }
            return monitor;
        }

        [Fact]
        public void TaskStatus_IsTheWorstItemOutcome_AndErrorWhileAnItemHasNone()
        {
            Guid groupA = Guid.NewGuid(), groupB = Guid.NewGuid();
            var finished = StartTwoDatabases(groupA, groupB);
            finished.StateChanged(new FileBackupFinished(groupA, TransferGroupOutcome.Warning));
            finished.StateChanged(new FileBackupFinished(groupB, TransferGroupOutcome.Success));

            var status = finished.SetStatusFinished();

            Assert.Equal(Status.StatusType.Completed, status.Type);
            Assert.Equal(Status.StatusOutcome.Warning, status.Outcome);
            var last = finished.MajorUpdates.Last();
            Assert.Equal(new[] { Status.StatusOutcome.Warning, Status.StatusOutcome.Success },
                last.OrderBy(i => i.Index).Select(i => i.Status.Outcome.Value).ToArray());

            var unfinished = StartTwoDatabases(groupA, groupB);
            unfinished.StateChanged(new FileBackupFinished(groupA, TransferGroupOutcome.Success));

            Assert.Equal(Status.StatusOutcome.Error, unfinished.SetStatusFinished().Outcome);
        }
    }
}
