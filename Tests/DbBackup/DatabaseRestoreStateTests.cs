/*
 * Exercises the restore state handler, progress handler, restore runner and the Postgres and SQL
 * Server restore services, using in-memory doubles in place of messaging, users and the restore
 * steps. The first test registers a one-database Postgres restore under restore point 77 and
 * drives a ProgressHandler through a successful and a failed step, checking action, item and
 * process states against the shared handler. The same test then checks how the runner treats a
 * second run for a restore point that still has a pending process. The other two tests replace the
 * restore steps with fakes, to check how a cancelled download and a failing log restore are
 * counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.RestoreState.Enums;
using CoreStructure.RestoreServices.Steps;
using Communication.BackupTasks;
using Helpers;
using NLog;
using RestoreServices;
using RestoreServices.RestoreState;
using RestoreServices.Services;
using WebSocketCommunication.Dispatchers;
using WebSocketCommunication.Messages;
using Xunit;

namespace Tests.DbBackup
{
    public class DatabaseRestoreStateTests
    {
        /// <summary>
        /// Serialises each dispatched message to JSON and keeps it in Sent instead of sending it,
        /// so the test can count what the progress handler emitted.
        /// </summary>
        private class Messages : IMessageDispatcher
        {
            public readonly List<string> Sent = new List<string>();

            public Task Dispatch<T>(WebSocketMessage<T> message, long? userId = null) where T : IContentMessage
            {
                Sent.Add(Newtonsoft.Json.JsonConvert.SerializeObject(message));
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// A user-context double with no profile directory and user id 3.
        /// </summary>
        private class UserContext : UserContextDouble
        {
            public UserContext()
            {
                ProfileDirPath = null;
                UserId = 3;
            }
        }

        /// <summary>
        /// Builds a new list on each call because one test reuses it and another sets a field on
        /// its item. The item is a full Postgres backup of "crm" with id 5 and size 100, restored
        /// from a single full dump of size 100.
        /// </summary>
        private static List<DatabaseRestoreDefinition> PostgresRestore() => new List<DatabaseRestoreDefinition>
        {
            new DatabaseRestoreDefinition
            {
                Id = 5, DbName = "crm", BackupType = DBBackupType.Full, Size = 100,
                FullDumpDetails = new DumpDetails { Id = 11, Size = 100, Name = "crm.dump" },
                PostgresServerConnectionInfo = new PostgresServerConnectionInfo { Address = "localhost", Port = 5432 }
            }
        };

        [Fact]
        public async Task Restore_StepsMoveTheActionsTheStateHandlerPrepared()
        {
            var states = new RestoreProcessStateHandler(null, null);
            var messages = new Messages();
            var run = Guid.NewGuid();
            await states.AddNewDbProcess(PostgresRestore(), run, 77);
            var process = states.GetProcess(run);
            // For a full backup, four actions are expected in this order. The process progress
            // maximum of 100 equals the item size.
            Assert.Equal(new[] { ActionTypeEnum.FullBackupDownload, ActionTypeEnum.FullBackupRestore, ActionTypeEnum.RecoveryDatabase, ActionTypeEnum.DatabaseVerification },
                process.Actions.Select(a => a.Type.Name).ToArray());
            Assert.Equal(100, process.State.Progress.Max);

            // These values name the run, item 5 (ItemMax 1), restore point 77 and database that
            // AddNewDbProcess registered above.
            var progress = new ProgressHandler(states, messages, new UserContext(), new MemoryStatusHandler(LogManager.CreateNullLogger()))
            {
                RestoreGuid = run, ItemId = 5, ItemMax = 1, RestorePointId = 77, DbName = "crm"
            };
            progress.StartProcess();
            // After StartProcess, the first NewStep makes both that action and the whole process
            // Active.
            progress.NewStep(ActionTypeEnum.FullBackupDownload);
            Assert.Equal(RestoreStateType.Active, process.Actions[0].State.Status.Type);
            Assert.Equal(RestoreStateType.Active, process.State.Status.Type);
            progress.SuccessfulCompletedStep(ActionTypeEnum.FullBackupDownload);
            Assert.Equal(RestoreOutcome.Success, process.Actions[0].State.Status.Outcome);

            progress.NewStep(ActionTypeEnum.FullBackupRestore);
            // A failed step marks its action Error with exactly one issue carrying the reason, and
            // also marks the single item Error. The counts then hold one success (download) and
            // one error (restore), and four messages have been dispatched so far.
            progress.ErrorCompletedStep(ActionTypeEnum.FullBackupRestore, StateEvent.IssueReason.PostgresServerConnectionProblem);
            var restore = process.Actions[1];
            Assert.Equal(RestoreOutcome.Error, restore.State.Status.Outcome);
            Assert.Equal(StateEvent.IssueReason.PostgresServerConnectionProblem, restore.State.Issues.Single().Reason);
            Assert.Equal(RestoreOutcome.Error, process.Items.Single().State.Status.Outcome);
            Assert.Equal((1, 1), (process.State.ActionOutcomeCounts.Successes, process.State.ActionOutcomeCounts.Errors));
            Assert.Equal(4, messages.Sent.Count);

            // A restore point with a process still running takes no second one; the run is only
            // registered, so it can be cancelled once.
            Assert.True(states.CheckPendingDBProcesses(77));
            // While restore point 77 still has a pending process, the GUID that RunRestoreTask
            // returns gets no entry in ProcessStates. It can still be cancelled, but only the
            // first cancel returns true.
            var runner = new RestoreDbServiceRunner(states, new MemoryStatusHandler(LogManager.CreateNullLogger()), null, null);
            var second = await runner.RunRestoreTask(PostgresRestore(), 77, DbmsType.Postgres);
            Assert.False(states.ProcessStates.ContainsKey(second));
            Assert.True(runner.CancelRestoreTask(second));
            Assert.False(runner.CancelRestoreTask(second));

            // Completing the process clears the pending state of restore point 77, so
            // ClearCompletedProcesses can remove it.
            progress.CompleteProcess();
            Assert.False(states.CheckPendingDBProcesses(77));
            states.ClearCompletedProcesses();
            Assert.Empty(states.ProcessStates);
        }

        [Fact]
        public async Task APostgresRestoreCancelledWhileItsDumpDownloads_IsCountedAsCancelledAndNotChecked()
        {
            var states = new RestoreProcessStateHandler(null, null);
            var run = Guid.NewGuid();
            var request = PostgresRestore();
            request[0].PostgresConfig = new PostgresConfigApiModel();
            await states.AddNewDbProcess(request, run, 78);
            var cancel = new CancellationTokenSource();
            // The fake download step cancels the token and returns a task already cancelled with
            // it, which simulates a cancellation in the middle of the dump download.
            var steps = new Fake<IPostgresProcessSteps>().On("DumpDownloadStep", a => { cancel.Cancel(); return Task.FromCanceled(cancel.Token); });
            var service = new PostgresRestoreService(states, LogManager.CreateNullLogger(), new Fake<IProgressHandler>().Object, new UserContextDouble(), steps.Object, new Fake<IBackupTasksClient>().Object);

            var output = await service.InitRestore(request, run, cancel.Token);

            Assert.Equal((0, 1), (output.SuccessfulRestored, output.Cancelled));
            Assert.Empty(steps.CallsOf("CheckDbStep"));
        }

        [Fact]
        public async Task ASqlServerLogRestoreRetriedOnAnAlternativeWithoutLogFiles_IsCountedAsAnErrorAndNotChecked()
        {
            // This handler gets a fake SQL Server connector, which the Postgres tests passed as
            // null.
            var states = new RestoreProcessStateHandler(null, new Fake<MSSqlServerBackup.IServerConnector>().Object);
            var run = Guid.NewGuid();
            var request = new List<DatabaseRestoreDefinition>
            {
                new DatabaseRestoreDefinition
                {
                    // A transaction-log backup: a full dump of 90 plus one log dump of 10 makes
                    // the item size of 100. AlternativeBackupRestoreFileId 30 allows a retry on
                    // another chain.
                    Id = 6, DbName = "sales", BackupType = DBBackupType.TransactionLog, Size = 100, AlternativeBackupRestoreFileId = 30,
                    FullDumpDetails = new DumpDetails { Id = 11, Size = 90 },
                    TransactionLogDumpsDetails = new List<DumpDetails> { new DumpDetails { Id = 21, Size = 10 } },
                    ServerConnectionInfo = new CoreStructure.MSSqlServerBackup.ServerConnectionInfo { SelectedServer = "sql" }
                }
            };
            await states.AddNewDbProcess(request, run, 79);
            // Every log restore throws, which sends the service to the alternative chain offered
            // by the fake client.
            var steps = new Fake<ISqlServerProcessSteps>().On("RestoreLogDumpStep", a => throw new MSSqlServerBackup.Exceptions.TransactionLogRestoreException(new Exception("broken chain")));
            // The alternative chain the server offers has a differential file and no log files.
            var client = new Fake<IBackupTasksClient>().On("GetRestoreViaAlternativeBackup", a => Task.FromResult(new DatabaseRestorePoint { DifferentialBackupFile = new BasicFile { FileId = 31 } }));
            var service = new SqlServerRestoreService(states, LogManager.CreateNullLogger(), new Fake<IProgressHandler>().Object, new UserContextDouble(), steps.Object, client.Object,
                new Fake<SynchDb.DomainReposities.DatabaseBackup.IMultiDbTaskRepository>().Object);

            var output = await service.InitRestore(request, run, CancellationToken.None);

            // For this one-item request the expected tally is no successes and an EndWithError of
            // 2. The verification step never runs.
            Assert.Equal((0, 2), (output.SuccessfulRestored, output.EndWithError));
            Assert.Empty(steps.CallsOf("CheckDbStep"));
        }
    }
}
