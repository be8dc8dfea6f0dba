/*
 * Runs real Postgres backups and restores against a loopback server, with the pg_dump, pg_restore
 * and psql tools found in LoopbackPostgres.ToolsFolder. The doubles are a credential store that
 * knows only id 7, file checks against the real disk, and a transfer group that records what it is
 * sent. The tests cover a backup and restore round trip in Custom and Plain format, plain restores
 * with heavy output, with a failing statement and with an unknown setting, backups that are
 * refused, and the check for an empty database. Each test creates databases and temporary files
 * with their own names and drops or deletes them in finally, even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.PostgreSQLBackup.Backup;
using CoreStructure.PostgreSQLBackup.Exceptions;
using CoreStructure.RestoreServices.Exceptions;
using CoreStructure.TransferTasksManagement;
using MSSqlServerBackup;
using MSSqlServerBackup.BackupConfiguration;
using MSSqlServerBackup.Exceptions;
using NLog;
using PostgreSQLBackup;
using PostgreSQLBackup.Helpers;
using PostgreSQLBackup.Services;
using Xunit;

namespace Tests.DbBackup
{
    public class PostgresBackupRestoreTests
    {
        /// <summary>
        /// Returns the loopback login only for index 7 and null for any other index, which the
        /// tests use with id 8 to force a credentials failure. Every other member throws
        /// NotSupportedException.
        /// </summary>
        internal class OneCredential : ICredentialsStore
        {
            public Credentials TryFindCredentials(int idx) => idx == 7
                ? new OrdinaryCredentials(LoopbackPostgres.User, LoopbackPostgres.Password)
                : null;
            public int SaveCredential(Credentials credentials) => throw new NotSupportedException();
            public ICollection<Credentials> GetAllCredentials() => throw new NotSupportedException();
            public void SaveCredential(Credentials credentials, int idx) => throw new NotSupportedException();
            public void DeleteCredentials(int idx) => throw new NotSupportedException();
            public void LoadAllCredentials() => throw new NotSupportedException();
        }

        /// <summary>
        /// Answers from the real file system, so the service sees the dump that pg_dump actually
        /// wrote.
        /// </summary>
        internal class Files : IFileInfoProvider
        {
            public bool FileExists(string path) => File.Exists(path);
            public long GetFileSize(string path) => new FileInfo(path).Length;
        }

        /// <summary>
        /// Keeps every transfer info it is sent and the status the service sets. The round-trip
        /// test expects Transferring.
        /// </summary>
        internal class TransferGroup : ITransferInformation
        {
            public readonly List<CoreStructure.MultiBackupTask.State.Model.TransferInfo.ITransferInfo> Sent = new List<CoreStructure.MultiBackupTask.State.Model.TransferInfo.ITransferInfo>();
            public TransferGroupDetailedStatus Status { get; set; }
            public void SendTransferInfo(CoreStructure.MultiBackupTask.State.Model.TransferInfo.ITransferInfo transferInfo) => Sent.Add(transferInfo);
        }

        private static readonly ILogger Logger = LogManager.CreateNullLogger();

        /// <summary>
        /// Points the three tool paths into toolsFolder. A folder without the tools, such as an
        /// empty temp directory, makes a backup fail with PostgresDumpFilesMissingException.
        /// </summary>
        private static PostgresDatabaseWrapper Wrapper(string toolsFolder) => new PostgresDatabaseWrapper(
            new WindowsPostgresPaths
            {
                PgDumpPath = Path.Combine(toolsFolder, "pg_dump"),
                PgRestorePath = Path.Combine(toolsFolder, "pg_restore"),
                PSQLPath = Path.Combine(toolsFolder, "psql")
            },
            new PostgresExceptionMapper(), new PostgresServerInformationService(Logger), Logger);

        internal static PostgresBackupService Service(string toolsFolder) => new PostgresBackupService(new Files(), new OneCredential(),
            new PostgresServerInformationService(Logger), Wrapper(toolsFolder), new FileNamesProvider());

        /// <summary>
        /// Uses credentials id 7 and local path "pg". The dump is therefore written under temp/pg,
        /// with a name that starts "~host.database.".
        /// </summary>
        internal static DatabaseBackupTask Task(string database) => new DatabaseBackupTask
        {
            DatabaseName = database, Server = "loopback", CredentialsId = 7, TemporaryLocalPath = "pg"
        };

        internal static PostgresConfigApiModel Config(PostgresBackupFormat format) => new PostgresConfigApiModel
        {
            Format = format, Encoding = PostgresBackupEncoding.UTF8, PostgresBackupScope = PostgresBackupScopeEnum.SchemaAndData
        };

        private static PostgresBackupAdditionalInfo Info(PostgresBackupFormat format) => new PostgresBackupAdditionalInfo(
            new ServerInfo { DbmsType = DbmsType.Postgres, Address = LoopbackPostgres.Host, Port = LoopbackPostgres.Port }, Config(format));

        /// <summary>
        /// Carries the login and password directly, while the backup path looks them up by
        /// credentials id.
        /// </summary>
        private static PostgresServerConnectionInfo Connection() => new PostgresServerConnectionInfo
        {
            Address = LoopbackPostgres.Host, Port = LoopbackPostgres.Port, Login = LoopbackPostgres.User, Password = LoopbackPostgres.Password
        };

        [Theory]
        [InlineData(PostgresBackupFormat.Custom)]
        [InlineData(PostgresBackupFormat.Plain)]
        public async Task BackupAndRestore_BringTheRowsBackIntoANewAndAnExistingDatabase(PostgresBackupFormat format)
        {
            var source = LoopbackPostgres.CreateDatabase("dbbackup_src");
            // Derives the restore target from the name CreateDatabase returned, by replacing "src"
            // with "restored".
            var target = source.Replace("src", "restored");
            var temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                // The non-ASCII customer name checks that text survives the UTF8 dump and the
                // restore unchanged.
                LoopbackPostgres.Execute(source, "CREATE TABLE invoices (id int PRIMARY KEY, customer text); " +
                                                 "INSERT INTO invoices VALUES (1, 'Żabka'), (2, 'Kowalski'), (3, 'Nowak')");
                var transfer = new TransferGroup();

                var data = await Service(LoopbackPostgres.ToolsFolder).TryToDoBackup(Task(source), DateTime.Now, temp, transfer, Info(format), CancellationToken.None);

                Assert.True(File.Exists(data.PathToFile));
                // The reported uncompressed size must equal the actual length of the dump file.
                Assert.StartsWith(Path.Combine(temp, "pg", "~" + LoopbackPostgres.Host + "." + source + "."), data.PathToFile);
                Assert.Equal(new FileInfo(data.PathToFile).Length, data.UncompressedSize);
                Assert.Equal(DbmsType.Postgres, data.DbmsType);
                Assert.Equal(TransferGroupDetailedStatus.Transferring, transfer.Status);

                var wrapper = Wrapper(LoopbackPostgres.ToolsFolder);
                // The first pass restores into a target that does not exist yet and the second
                // restores over it. Each pass must leave exactly 3 rows with 'Żabka' as customer
                // 1, so the second pass must not duplicate the rows.
                for (var i = 0; i < 2; i++)
                {
                    await wrapper.SingleDbRestore(Connection(), Config(format), target, data.PathToFile, CancellationToken.None);
                    Assert.Equal("3 Żabka", LoopbackPostgres.Scalar(target, "SELECT count(*) || ' ' || (SELECT customer FROM invoices WHERE id = 1) FROM invoices"));
                }
            }
            finally
            {
                // Drops both databases and removes the temp tree recursively, whether the test
                // passed or failed.
                LoopbackPostgres.DropDatabase(source);
                LoopbackPostgres.DropDatabase(target);
                if (Directory.Exists(temp)) Directory.Delete(temp, true);
            }
        }

        [Fact]
        public void PlainRestore_WhosePsqlOutputFillsThePipe_Finishes()
        {
            // Eight hex characters of a new GUID keep the database name apart from other runs.
            var target = "dbbackup_loud_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var script = Path.GetTempFileName();
            try
            {
                // The SELECT makes psql print a value of about 300000 characters, enough to fill
                // an output pipe that nobody reads. The CREATE TABLE after it proves that the
                // script ran to the end.
                File.WriteAllText(script, "SELECT repeat('x', 300000);\nCREATE TABLE done (id int);\n");
                var restore = System.Threading.Tasks.Task.Run(() => Wrapper(LoopbackPostgres.ToolsFolder)
                    .SingleDbRestore(Connection(), Config(PostgresBackupFormat.Plain), target, script, CancellationToken.None));

                // Running the restore on the pool with a 60-second wait turns a blocked restore
                // into a failed assertion instead of a hung test.
                Assert.True(restore.Wait(TimeSpan.FromSeconds(60)));
                Assert.Equal(0L, LoopbackPostgres.Scalar(target, "SELECT count(*) FROM done"));
            }
            finally
            {
                LoopbackPostgres.DropDatabase(target);
                File.Delete(script);
            }
        }

        [Fact]
        public void PlainRestore_WhoseScriptFails_IsNotReportedAsSuccess()
        {
            var target = "dbbackup_bad_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var script = Path.GetTempFileName();
            try
            {
                // The first statement succeeds and the second fails on a missing table. The
                // restore must throw rather than report success because part of the script worked.
                File.WriteAllText(script, "CREATE TABLE done (id int);\nSELECT * FROM missing;\n");
                Assert.ThrowsAny<Exception>(() => Wrapper(LoopbackPostgres.ToolsFolder)
                    .SingleDbRestore(Connection(), Config(PostgresBackupFormat.Plain), target, script, CancellationToken.None).GetAwaiter().GetResult());
            }
            finally
            {
                LoopbackPostgres.DropDatabase(target);
                File.Delete(script);
            }
        }

        [Fact]
        public async Task PlainRestore_WhoseOnlyErrorIsTheNewerToolsTransactionTimeout_Succeeds()
        {
            var target = "dbbackup_newer_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var script = Path.GetTempFileName();
            try
            {
                // The only line that can fail sets transaction_timeout, which servers that do not
                // know the setting reject. The restore must still finish, and the table created
                // after it must exist.
                File.WriteAllText(script, "SET transaction_timeout = 0;\nCREATE TABLE done (id int);\n");
                await Wrapper(LoopbackPostgres.ToolsFolder).SingleDbRestore(Connection(), Config(PostgresBackupFormat.Plain), target, script, CancellationToken.None);
                Assert.Equal(0L, LoopbackPostgres.Scalar(target, "SELECT count(*) FROM done"));
            }
            finally
            {
                LoopbackPostgres.DropDatabase(target);
                File.Delete(script);
            }
        }

        [Fact]
        public async Task Backup_MissingDatabaseCredentialsOrTools_AreRefused()
        {
            var source = LoopbackPostgres.CreateDatabase("dbbackup_err");
            var temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                var service = Service(LoopbackPostgres.ToolsFolder);
                // Three refusals: a database that does not exist, credentials id 8 that the store
                // does not know, and a tools folder (temp) with no tools in it.
                await Assert.ThrowsAsync<DataBaseNotFoundException>(() => service.TryToDoBackup(
                    Task(source + "_missing"), DateTime.Now, temp, new TransferGroup(), Info(PostgresBackupFormat.Custom), CancellationToken.None));

                var noCredentials = Task(source);
                noCredentials.CredentialsId = 8;
                await Assert.ThrowsAsync<NoCredentialsException>(() => service.TryToDoBackup(
                    noCredentials, DateTime.Now, temp, new TransferGroup(), Info(PostgresBackupFormat.Custom), CancellationToken.None));

                await Assert.ThrowsAsync<PostgresDumpFilesMissingException>(() => Service(temp).TryToDoBackup(
                    Task(source), DateTime.Now, temp, new TransferGroup(), Info(PostgresBackupFormat.Custom), CancellationToken.None));
            }
            finally
            {
                LoopbackPostgres.DropDatabase(source);
                if (Directory.Exists(temp)) Directory.Delete(temp, true);
            }
        }

        [Fact]
        public async Task ZeroCheck_TellsAnEmptyDatabaseFromOneWithTablesAndReportsAMissingOne()
        {
            var database = LoopbackPostgres.CreateDatabase("dbbackup_zero");
            try
            {
                // The checker gets its login from the same store, so id 7 works and id 8 does not.
                var checker = new PostgresIsZeroDbChecker(Logger, new OneCredential(), new PostgreSQLQueryExecutor());
                var info = Info(PostgresBackupFormat.Custom);

                // A fresh database counts as empty, and one CREATE TABLE is enough to make it
                // non-empty.
                Assert.True(await checker.IsZeroDatabase(database, 7, info, "p1", CancellationToken.None));
                LoopbackPostgres.Execute(database, "CREATE TABLE orders (id int)");
                Assert.False(await checker.IsZeroDatabase(database, 7, info, "p1", CancellationToken.None));

                // A missing database comes back wrapped in DbIsZeroCheckException with
                // DataBaseNotFoundException inside. Unknown credentials also surface as
                // DbIsZeroCheckException.
                var missing = await Assert.ThrowsAsync<DbIsZeroCheckException>(() =>
                    checker.IsZeroDatabase(database + "_missing", 7, info, "p1", CancellationToken.None));
                Assert.IsType<DataBaseNotFoundException>(missing.InnerException);
                await Assert.ThrowsAsync<DbIsZeroCheckException>(() =>
                    checker.IsZeroDatabase(database, 8, info, "p1", CancellationToken.None));
            }
            finally
            {
                LoopbackPostgres.DropDatabase(database);
            }
        }
    }
}
