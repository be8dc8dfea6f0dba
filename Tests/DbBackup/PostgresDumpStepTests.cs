/*
 * Runs the Postgres dump workflow step end to end against the loopback server, with in-memory test
 * doubles for the task store and the transfer groups. Each call to Step builds its own task store,
 * group provider and cancellation, so the three runs share only the database and the temporary
 * folder. The first run must write a dump under its final name and report success. The second
 * names a missing database and must fail with DatabaseNotFound, which is also sent to the transfer
 * group. The third is cancelled before it starts and must fail without saving the task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.TransferTasksManagement;
using MSSqlServerBackup.BackupConfiguration;
using MSSqlServerBackup.Workflow.Services.Impl;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using BackupInformationWriterFactory = MSSqlServerBackup.Workflow.State.BackupInformationWriterFactory;
using BackupProcessInformationState = MSSqlServerBackup.Workflow.State.BackupProcessInformationState;
using MSSqlServerBackup.Workflow.Steps;
using NLog;
using PostgreSQLBackup.Helpers;
using SynchDb;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;
using SynchDb.Models;
using Xunit;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using SSNOutcome = RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed.SSNOutcome;

namespace Tests.DbBackup
{
    public class PostgresDumpStepTests
    {
        /// <summary>The local database's task store: records the task the step saves.</summary>
        private class TaskStore : IDatabaseBackupService
        {
            /// <summary>
            /// Holds the last task the step saved, and stays null when the step never saves, which
            /// the cancel case checks. Every other member throws NotSupportedException, so any
            /// unexpected call fails the test.
            /// </summary>
            public IDatabaseBackupTask Saved;
            public Task UpdateTaskData(IDatabaseBackupTask databaseBackupTask) { Saved = databaseBackupTask; return Task.CompletedTask; }
            public Task<List<IDatabaseBackupTask>> GetAllTasks() => throw new NotSupportedException();
            public Task<BackupTasks> GetTaskFromServer(string serverName, string dbName) => throw new NotSupportedException();
            public Task<BackupTasks> GetTaskFromServer(long idOnServer) => throw new NotSupportedException();
            public Task<BackupTasks> AddNewTask(BackupTasks databaseBackupTask) => throw new NotSupportedException();
            public Task UpdateTaskData(BackupTasks backupTask) => throw new NotSupportedException();
            public Task RemoveTask(long backupTaskId) => throw new NotSupportedException();
            public Task<ExcludedFromBackupDatabases> AddNewExcludedFromBackupDatabase(ExcludedFromBackupDatabases excludedFromBackupDatabases) => throw new NotSupportedException();
            public Task RemoveExcludedFromBackupDatabase(long excludedFromBackupDatabaseId) => throw new NotSupportedException();
            public Task<BackupTasks> GetBackupTask(long backupRemoteId) => throw new NotSupportedException();
            public Task<IDatabaseBackupTask> GetDatabaseBackupTask(long backupRemoteId) => throw new NotSupportedException();
            public Task<BackupTasks> GetServerTask(string serverName) => throw new NotSupportedException();
        }

        /// <summary>
        /// Answers every transfer group id with the same group instance, so the test can read the
        /// status and the messages the step sent to it. The other two members throw
        /// NotSupportedException.
        /// </summary>
        private class Groups : ITransferGroupInformationProvider
        {
            public readonly PostgresBackupRestoreTests.TransferGroup Group = new PostgresBackupRestoreTests.TransferGroup();
            public ITransferInformation GetTransferInformation(Guid transferGroupId) => Group;
            public ITransferGroup GetTransferGroup(Guid transferGroupId) => throw new NotSupportedException();
            public ITransferGroup GetOrCreateTransferGroup(Guid transferGroupId, DatabaseBackupTask backupTask, ISourceAccessManager accessManager,
                string profileTempPath, MultiDbTaskOccurrenceIdentity multiDbTaskRemoteId) => throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a step wired for one run of the given database into the given temporary folder.
        /// The tokens are created under the key run-1, the same value as BackupProcessKey, so a
        /// cancel issued for run-1 reaches this step.
        /// </summary>
        private static (PostgresDumpDatabaseStep step, TaskStore tasks, Groups groups, SimpleWorkflowCancellation cancellation) Step(string database, string temp)
        {
            var logger = LogManager.CreateNullLogger();
            var cancellation = new SimpleWorkflowCancellation(logger);
            cancellation.AddUserAuthToken(new CancellationTokenSource());
            cancellation.CreateTokensForKey("run-1");
            var tasks = new TaskStore();
            var groups = new Groups();
            var step = new PostgresDumpDatabaseStep(new SimpleSynchronizationProvider<DumpDatabaseStep>(), tasks, groups, cancellation, logger,
                new BackupInformationWriterFactory(), PostgresBackupRestoreTests.Service(LoopbackPostgres.ToolsFolder), new FileNamesProvider())
            {
                ProcessId = "p1", BackupProcessKey = "run-1", TransferGroupId = Guid.NewGuid(), ProfileTemporaryPath = temp,
                BackupTask = PostgresBackupRestoreTests.Task(database), BackupInformation = new BackupProcessInformationState(),
                ServerMultiTaskModel = new ServerInfo { DbmsType = DbmsType.Postgres, Address = LoopbackPostgres.Host, Port = LoopbackPostgres.Port },
                PostgresConfig = PostgresBackupRestoreTests.Config(PostgresBackupFormat.Custom)
            };
            return (step, tasks, groups, cancellation);
        }

        [Fact]
        public async Task DumpStep_DumpsTheTasksDatabaseUnderItsFinalName_AndReportsAMissingOneOrACancel()
        {
            var database = LoopbackPostgres.CreateDatabase("dbbackup_step");
            var temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                var (step, tasks, groups, _) = Step(database, temp);
                // RunAsync gets null as its argument; the step takes everything it needs from the
                // properties set in Step.
                await step.RunAsync(null);

                Assert.True(File.Exists(step.DumpFilePath));
                Assert.Equal(".bak", Path.GetExtension(step.DumpFilePath));
                // The file must already carry its final name, so no tilde may remain in it.
                Assert.DoesNotContain("~", Path.GetFileName(step.DumpFilePath));
                Assert.Equal((DBBackupType.Full, DbmsType.Postgres), (step.BackupData.Type, step.BackupData.DbmsType));
                // The step must save the very task instance it was given, with its backup start
                // time filled in.
                Assert.Same(step.BackupTask, tasks.Saved);
                Assert.NotNull(step.BackupTask.LastBackupStartTime);
                // The shared transfer group must be moved to Transferring, and the run's recorded
                // outcome must be Success.
                Assert.Equal(TransferGroupDetailedStatus.Transferring, groups.Group.Status);
                Assert.Equal(SSNOutcome.Success, step.BackupInformation.GetOutcome());

                // A database name that does not exist on the server drives the failure path.
                var (missing, _, missingGroups, _) = Step(database + "_missing", temp);
                var failure = await Assert.ThrowsAsync<DatabaseBackupException>(() => missing.RunAsync(null));
                Assert.Equal(BackupEvent.DatabaseNotFound, failure.Reason);
                // Exactly one message must reach the transfer group: an ErrorOrWarningInfo whose
                // issue reason matches the exception's reason.
                var sent = (ErrorOrWarningInfo)missingGroups.Group.Sent.Single();
                Assert.Equal(IssueReason.DatabaseNotFound, sent.ItemErrorsAndWarning.Reason);

                var (cancelled, cancelledTasks, _, cancellation) = Step(database, temp);
                // The cancel is issued before RunAsync, so the step must stop with
                // UploadCancelledByTheUser and never save the task.
                cancellation.BackupTaskAction(TaskControlAction.Cancel, "run-1");
                failure = await Assert.ThrowsAsync<DatabaseBackupException>(() => cancelled.RunAsync(null));
                Assert.Equal(BackupEvent.UploadCancelledByTheUser, failure.Reason);
                Assert.Null(cancelledTasks.Saved);
            }
            finally
            {
                // Cleanup runs even when an assertion fails; the temporary folder is deleted with
                // its contents only if a run created it.
                LoopbackPostgres.DropDatabase(database);
                if (Directory.Exists(temp)) Directory.Delete(temp, true);
            }
        }
    }
}
