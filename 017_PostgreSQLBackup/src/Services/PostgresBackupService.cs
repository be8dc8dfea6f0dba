/*
 * Runs one PostgreSQL backup task and returns its metadata. It prepares the temporary directory,
 * resolves the task's stored credentials and confirms the database exists on the server. It then
 * has the database wrapper run pg_dump into a generated temporary file and records that file's
 * size. The transfer group is marked as transferring before the dump starts, and missing
 * credentials, a missing database or a missing output file each end in a dedicated exception.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.PostgreSQLBackup;
using CoreStructure.PostgreSQLBackup.Backup;
using CoreStructure.PostgreSQLBackup.Helpers;
using CoreStructure.RestoreServices.Exceptions;
using CoreStructure.TransferTasksManagement;
using MSSqlServerBackup;

namespace PostgreSQLBackup.Services;

public class PostgresBackupService : IPostgresBackupService
{
    private readonly IFileInfoProvider _fileInfoProvider;
    private readonly ICredentialsStore _credentialsStore;
    private readonly IPostgresInfoProvider _postgresInfoProvider;
    private readonly IPostgresDatabaseWrapper _postgresDbWrapper;
    private readonly IFileNamesProvider _fileNamesProvider;

    public PostgresBackupService(IFileInfoProvider fileInfoProvider, ICredentialsStore credentialsStore,
        IPostgresInfoProvider postgresInfoProvider, IPostgresDatabaseWrapper postgresDbWrapper,
        IFileNamesProvider fileNamesProvider)
    {
        _fileInfoProvider = fileInfoProvider;
        _credentialsStore = credentialsStore;
        _postgresInfoProvider = postgresInfoProvider;
        _postgresDbWrapper = postgresDbWrapper;
        _fileNamesProvider = fileNamesProvider;
    }

    public async Task<BackupInformationData> TryToDoBackup(
        CoreStructure.FunctionalSubsystems.DatabaseBackup.IDatabaseBackupTask taskConfiguration,
        DateTime backupTime,
        string temporaryPath,
        ITransferInformation transferGroup,
        PostgresBackupAdditionalInfo postgresBackupInfo,
        CancellationToken cancellationToken)
    {
        if (taskConfiguration == null) throw new ArgumentNullException(nameof(taskConfiguration));

        // TemporaryLocalPath is placed under temporaryPath and created first, so pg_dump has a
        // directory to write its output file into.
        var tempPath = Path.Combine(temporaryPath, taskConfiguration.TemporaryLocalPath);
        if (!Directory.Exists(tempPath))
            Directory.CreateDirectory(tempPath);

        // A null lookup result stops the backup before any contact with the server.
        var credentials = _credentialsStore.TryFindCredentials((int)taskConfiguration.CredentialsId.Value);
        if (credentials == null)
            throw new NoCredentialsException();

        var backupInformationData = new BackupInformationData
        {
            BackupComment = string.Empty,
            PathToFile = Path.Combine(tempPath,
                _fileNamesProvider.CreateTmpFileName(postgresBackupInfo.Address, taskConfiguration.DatabaseName))
        };
        // Checking existence first with the same credentials gives a specific not-found exception
        // instead of a pg_dump error.
        if (!await _postgresInfoProvider.IsDatabaseExist(postgresBackupInfo.Address, postgresBackupInfo.Port,
                credentials.User, credentials.Password, taskConfiguration.DatabaseName, cancellationToken))
            throw new DataBaseNotFoundException();

        backupInformationData.DbmsType = CoreStructure.ApiContracts.ApiRequests.MultiDbTask.DbmsType.Postgres;
        backupInformationData.PostgresBackupScope = postgresBackupInfo.PostgresBackupScope;
        backupInformationData.DatabaseName = taskConfiguration.DatabaseName;
        backupInformationData.ServerName = taskConfiguration.Server;
        transferGroup.Status = TransferGroupDetailedStatus.Transferring;


        // The start time is taken just before pg_dump runs, after all the checks above.
        backupInformationData.BackupStartDate = DateTime.Now;
        _postgresDbWrapper.SingleDbBackup(postgresBackupInfo, tempPath,
            taskConfiguration.DatabaseName, backupInformationData.PathToFile, credentials, cancellationToken);

        // SingleDbBackup's own catch for process errors does not throw, so the file's presence is
        // checked before its size is read.
        if (!_fileInfoProvider.FileExists(backupInformationData.PathToFile))
            throw new FileNotFoundException("Backup file does not exists but backup is done (possibly with errors).");

        backupInformationData.UncompressedSize = _fileInfoProvider.GetFileSize(backupInformationData.PathToFile);
        // Only the task's compression setting is copied; nothing is compressed here, and the size
        // above is that of the raw dump.
        backupInformationData.Compressed = taskConfiguration.Compression;

        return backupInformationData;
    }
}
