/*
 * Unit tests of SQL Server backup rules that need no server. They cover how BackupLSNManager
 * records LSNs for full, differential and log backups and counts the backups since the last full
 * one. They also cover how BackupExceptionHandler maps exceptions to issue reasons, how a run's
 * recorded events decide its outcome, and how RemoteFileNameProvider builds remote file names.
 * LSNs come from a fixed provider rather than a backup file header, and each LSN test starts from
 * the same chain built by Task.
 */
using System;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using CoreStructure.PostgreSQLBackup.Exceptions;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup;
using MSSqlServerBackup.BackupConfiguration;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.Services;
using MSSqlServerBackup.Workflow.Services.Impl;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using PostgreSQLBackup.Helpers;
using Xunit;

namespace Tests.DbBackup
{
    public class SqlServerBackupRulesTests
    {
        /// <summary>LSNs as SQL Server would read them from the backup file's header.</summary>
        private class HeaderLsns : ILSNProvider
        {
            /// <summary>
            /// Fixed values returned for any file and server; fields left unset read as zero.
            /// </summary>
            public decimal CheckpointLsn, DatabaseBackupLsn, LastLsn;
            public decimal GetCheckpointLsn(string filePath, Server server) => CheckpointLsn;
            public decimal GetDatabaseBackupLsn(string filePath, Server server) => DatabaseBackupLsn;
            public decimal GetLastLsn(string dataPathToFile, Server server) => LastLsn;
        }

        /// <summary>
        /// A chain at full checkpoint 100, differential checkpoint 150 and last log LSN 170, with
        /// three backups since the last full one unless told otherwise.
        /// </summary>
        private static DatabaseBackupTask Task(uint sinceLastFull = 3) => new DatabaseBackupTask
        {
            LastCheckpointLSN = 100, CheckpointLsnForDifferentialBackup = 150, LastLsnForTransactionLogBackup = 170,
            IncrementalBackupsAmountSinceLastFull = sinceLastFull
        };

        [Fact]
        public void LSN_FullBackupStartsANewChain()
        {
            var task = Task();
            var data = new BackupInformationData { PathToFile = "full.bak" };

            // A full backup takes its checkpoint, 200, from the header, clears the differential
            // and log LSNs, and resets the counter to 1, not 0.
            new BackupLSNManager(new HeaderLsns { CheckpointLsn = 200 })
                .SaveLSNToBackupInformationData(task, new BackupExecutionOption(DBBackupType.Full, true), data, null);

            Assert.Equal(200m, data.LastCheckpointLsn);
            Assert.Null(data.CheckpointLsnForDifferentialBackup);
            Assert.Null(data.LastLsnForTransactionLogBackup);
            Assert.Equal(1u, task.IncrementalBackupsAmountSinceLastFull);
        }

        [Fact]
        public void LSN_DifferentialMustRestOnTheLastFullBackup()
        {
            var task = Task();
            var data = new BackupInformationData { PathToFile = "diff.bak" };
            // The header's DatabaseBackupLsn of 100 equals the task's LastCheckpointLSN of 100, so
            // the differential is accepted as resting on the last full backup.
            var lsns = new HeaderLsns { DatabaseBackupLsn = 100, CheckpointLsn = 180 };

            new BackupLSNManager(lsns).SaveLSNToBackupInformationData(task, new BackupExecutionOption(DBBackupType.Differential, true), data, null);

            // The full checkpoint stays 100, the differential checkpoint becomes the header's 180,
            // the log LSN 170 is carried over from the task, and the counter goes from 3 to 4.
            Assert.Equal(100m, data.LastCheckpointLsn);
            Assert.Equal(180m, data.CheckpointLsnForDifferentialBackup);
            Assert.Equal(170m, data.LastLsnForTransactionLogBackup);
            Assert.Equal(4u, task.IncrementalBackupsAmountSinceLastFull);

            // A base LSN of 99 no longer matches 100, so the next differential must be rejected.
            lsns.DatabaseBackupLsn = 99;
            var other = new BackupInformationData { PathToFile = "diff2.bak" };
            Assert.Throws<DifferentialBackupFailedException>(() => new BackupLSNManager(lsns)
                .SaveLSNToBackupInformationData(task, new BackupExecutionOption(DBBackupType.Differential, false), other, null));
            // A rejected differential writes nothing to its data and leaves the counter at 4.
            Assert.Null(other.CheckpointLsnForDifferentialBackup);
            Assert.Equal(4u, task.IncrementalBackupsAmountSinceLastFull);
        }

        [Fact]
        public void LSN_LogBackupTakesTheFilesLastLsnAndKeepsTheChain()
        {
            var task = Task();
            var data = new BackupInformationData { PathToFile = "log.trn" };

            // A log backup takes the file's last LSN, 190.
            new BackupLSNManager(new HeaderLsns { LastLsn = 190 })
                .SaveLSNToBackupInformationData(task, new BackupExecutionOption(DBBackupType.TransactionLog, true), data, null);

            Assert.Equal(190m, data.LastLsnForTransactionLogBackup);
            // The full and differential checkpoints, 100 and 150, are carried from the task
            // unchanged, and the counter stays at 3.
            Assert.Equal(100m, data.LastCheckpointLsn);
            Assert.Equal(150m, data.CheckpointLsnForDifferentialBackup);
            Assert.Equal(3u, task.IncrementalBackupsAmountSinceLastFull);
        }

        [Fact]
        public void FailedBackup_IsReportedWithTheIssueReasonOfItsException()
        {
            // Local shorthand for the static mapping under test.
            IssueReason Reason(Exception ex) => BackupExceptionHandler.DecideIssueReasonForException(ex);

            Assert.Equal(IssueReason.UserCanceled, Reason(new RsyncCommunication.UploadCancelledByUserException()));
            Assert.Equal(IssueReason.NoBackupPrivileges, Reason(new NoBackupPermissionException("denied")));
            Assert.Equal(IssueReason.DifferentialBackupFailed, Reason(new DifferentialBackupFailedException()));
            Assert.Equal(IssueReason.DatabaseIsOffline, Reason(new DatabaseIsOfflineException()));
            // An UnauthorizedAccessException from the file system maps to FileAccessError.
            Assert.Equal(IssueReason.FileAccessError, Reason(new UnauthorizedAccessException()));
            Assert.Equal(IssueReason.PostgresDumpFilesMissing, Reason(new PostgresDumpFilesMissingException()));
            // A crashed dump process gets no reason of its own: like the unlisted
            // InvalidOperationException below, it maps to UnknownProblem.
            Assert.Equal(IssueReason.UnknownProblem, Reason(new PostgresUnknownDumpProcessException("pg_dump crashed")));
            Assert.Equal(IssueReason.UnknownProblem, Reason(new InvalidOperationException()));
        }

        [Fact]
        public void BackupRun_OutcomeIsItsWorstEvent_AndAFullAccountIsSeen()
        {
            // The remote id 9 is set so the test can check that the writer copies it onto the
            // warning it returns.
            var state = new MSSqlServerBackup.Workflow.State.BackupProcessInformationState { BackupTaskRemoteId = 9 };
            var writer = new MSSqlServerBackup.Workflow.State.BackupInformationWriterFactory().GetWriter(state);

            // An information event alone leaves the outcome at Success.
            writer.AddInformation(BackupEvent.DumpStarted);
            Assert.Equal(SSNOutcome.Success, state.GetOutcome());
            Assert.Equal(9, writer.AddWarning(BackupEvent.ForcingFullBackup).BackupTaskRemoteId);
            // One warning raises the outcome to Warning and counts one task as succeeded with
            // warnings; the out-of-space check still reads false.
            Assert.Equal((SSNOutcome.Warning, 1), (state.GetOutcome(), state.SucceededWithWarningsTasks));
            Assert.False(state.AccountOutOfSpace());

            // An error entry plus the OutOfAccountSpace event must turn the outcome into Error,
            // count one failed task and make AccountOutOfSpace report true.
            writer.AddGenericInformation(BackupEvent.ExceptionData, BackupEvent.OutOfAccountSpace, InformationType.Error);
            writer.AddInformation(BackupEvent.OutOfAccountSpace);
            Assert.Equal((SSNOutcome.Error, 1), (state.GetOutcome(), state.FailedTasks));
            Assert.True(state.AccountOutOfSpace());
        }

        [Fact]
        public void Naming_RemoteNameFollowsTheDbmsTypeAndTheBackupType()
        {
            var provider = new RemoteFileNameProvider(new FileNamesProvider());
            // A fixed start time makes the timestamp part of every expected name predictable.
            var start = new DateTime(2020, 1, 31, 13, 5, 9);
            // Builds the data for one case. The server and database names hold a dot, a backslash
            // and a space to show how each DBMS type treats them; the Postgres scope is set on
            // every case but appears only in the Postgres name.
            BackupInformationData Data(DbmsType dbms, DBBackupType type, bool compressed) => new BackupInformationData
            {
                DbmsType = dbms, Type = type, Compressed = compressed, BackupStartDate = start,
                ServerName = @"SRV\SQL 01", DatabaseName = "Sales.2020", PostgresBackupScope = PostgresBackupScopeEnum.SchemaOnly
            };

            // For SQL Server the name is database, server, start time as
            // year-month-day_hour-minute-second, then the backup type. Dots, backslashes and
            // spaces in the names become underscores, so Sales.2020 gives Sales_2020.
            Assert.Equal("Sales_2020.SRV_SQL_01.2020-01-31_13-05-09.full.bak",
                provider.GetRemoteFileName(Data(DbmsType.SqlServer, DBBackupType.Full, false)));
            // Compression changes the extension to .zip, while the type part still reads diff.
            Assert.Equal("Sales_2020.SRV_SQL_01.2020-01-31_13-05-09.diff.zip",
                provider.GetRemoteFileName(Data(DbmsType.SqlServer, DBBackupType.Differential, true)));
            // A log backup gets the log part and the .trn extension.
            Assert.Equal("Sales_2020.SRV_SQL_01.2020-01-31_13-05-09.log.trn",
                provider.GetRemoteFileName(Data(DbmsType.SqlServer, DBBackupType.TransactionLog, false)));
            // For Postgres the names stay unchanged and the scope replaces the type part, here
            // schemaOnly. The extension is .zip even though Compressed is false.
            Assert.Equal(@"Sales.2020.SRV\SQL 01.2020-01-31_13-05-09.schemaOnly.zip",
                provider.GetRemoteFileName(Data(DbmsType.Postgres, DBBackupType.Full, false)));
        }
    }
}
