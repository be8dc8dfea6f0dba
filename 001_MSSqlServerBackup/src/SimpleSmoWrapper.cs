/*
 * Wraps SQL Server Management Objects (SMO) to list servers and databases, take database backups,
 * restore full, differential and transaction log backups, and run table checks. DoBackup validates
 * its arguments, creates the temp folder, resolves the server and database through the connection
 * manager, builds the backup description and SMO Backup object, and runs the backup function. If
 * the backup fails on compression, it retries once without compression. It then records the LSN,
 * confirms the file exists and stores its size. Each restore opens its own connection through
 * GetServer, starts an asynchronous SMO restore, polls its status while checking the cancellation
 * token, and passes SMO progress on through PercentComplete.
 */
using System;
using NLog;
using System.Data;
using System.Linq;
using Microsoft.SqlServer.Management.Smo;
using AuthenticationType = CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType;
using System.Collections.Generic;
using System.Threading.Tasks;

using MSSqlServerBackup.Exceptions;
using Microsoft.SqlServer.Management.Common;
using MSSqlServerBackup.MSSqlServerDbFacade;
using MSSqlServerBackup.MSSqlServerDbFacade.Providers;
using MSSqlServerBackup.MSSqlServerDbFacade.Validators;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using RsyncCommunication;
using CoreStructure.TransferTasksManagement;
using System.Threading;
using System.IO;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MSSqlServerBackup.DbFacadeInterfaces;
using Microsoft.Data.SqlClient;
using Microsoft.Data.Sqlite;
using MSSqlServerBackup.Services;

namespace MSSqlServerBackup
{
    public class SimpleSmoWrapper : ISmoWrapper, IServerInformationProvider
    {
        /// <summary>
        /// Created inside the constructor rather than injected; it reads the database names that
        /// FetchDatabases returns.
        /// </summary>
        private readonly IDatabaseInfoProvider _databaseInfoProvider;
        private readonly ILogger _logger;
        private readonly ICredentialsStore _credentialsStore;
        private readonly ILSNProvider _lsnProvider;
        private readonly IFileInfoProvider _fileInfoProvider;
        private readonly ISqlServerConnector _sqlServerConnector;
        /// <summary>
        /// Predicate passed to BackupDataObjectsCreator.CreateBackupData when the Backup object is
        /// built; the constructor supplies a default when none is given.
        /// </summary>
        private readonly Func<Server, bool> _verifyServerVersion;
        /// <summary>
        /// Runs a prepared Backup against a server; DoBackup and RetryBackupWithoutCompression both
        /// go through it, so replacing it changes both the first attempt and the retry.
        /// </summary>
        private readonly Action<Backup, Server> _backupFunction;
        private readonly ISqlPermissionsValidator _permissionsValidator;
        private readonly IServerConnectionManager _serverConnectionManager;
        private readonly IBackupLSNManager _backupLSNManager;

        /// <summary>
        /// The last two parameters are optional, and a null argument selects the built-in default
        /// for that behaviour.
        /// </summary>
        public SimpleSmoWrapper(ILogger logger, ICredentialsStore credentialsStore, ILSNProvider lsnProvider, IFileInfoProvider fileInfoProvider, ISqlServerConnector sqlServerConnector, ISqlPermissionsValidator permissionsValidator, IServerConnectionManager serverConnectionManager, IBackupLSNManager backupLSNManager, Action<Backup, Server> backupFunction = null, Func<Server, bool> verifyServerVersion = null)
        {            
            _logger = logger;
            _databaseInfoProvider = new DatabaseInfoProvider();
            _credentialsStore = credentialsStore;
            _lsnProvider = lsnProvider;
            _fileInfoProvider = fileInfoProvider;
            _sqlServerConnector = sqlServerConnector;
            // The default accepts servers whose version compares at or above 10.0; for example
            // 10.50 passes, while 9.0 gives a negative CompareTo result and fails.
            _verifyServerVersion = verifyServerVersion ?? (server => server.Version.CompareTo(new Version(10, 0)) >= 0);
            // The default executes the backup synchronously through SMO's SqlBackup on the given
            // server.
            _backupFunction = backupFunction ?? ((backup, server) => backup.SqlBackup(server));
            _permissionsValidator = permissionsValidator;
            _serverConnectionManager = serverConnectionManager;
            _backupLSNManager = backupLSNManager;
        }

        /// <summary>
        /// Returns server names found by SMO enumeration; the true argument limits the lookup to
        /// local instances.
        /// </summary>
        public ICollection<string> GetServers()
        {
            try
            {
                var serversNameCollection = new List<string>();

                // Any enumeration failure is only logged as a warning, so callers get the names
                // gathered so far, possibly an empty list, instead of an exception.
                try
                {
                    var dt = SmoApplication.EnumAvailableSqlServers(true);

                    foreach (DataRow row in dt.Rows)
                    {
                        serversNameCollection.Add(row["Name"].ToString());
                    }
                }
                catch (Exception ex)
                {
                    _logger.Warn(ex);
                }

                return serversNameCollection;
            }
            catch (FileNotFoundException ex)
            {
                if (ex.Message.Contains("PublicKeyToken=89845dcd8080cc91"))
                {
                    throw new SMOLibraryNotInstalledException(ex);
                }

                throw;
            }
        }

        /// <summary>
        /// Connects with the given login and password, reads the names through the private
        /// overload, and always disconnects in finally, including on failure.
        /// </summary>
        public async Task<ICollection<DatabaseEntry>> FetchDatabases(string serverName, string userName, string password)
        {
            Server server = null;
            try
            {
                server = _sqlServerConnector.ConnectToServer(serverName, userName, password, true);
                return await FetchDatabases(server);
            }
            catch (ConnectionFailureException e)            
            {
                throw new ServerConectionFailedException(serverName, e);
            }
            finally
            {
                server?.ConnectionContext.Disconnect();
            }
        }

        /// <summary>
        /// Same flow as the credential overload but connects without a login, and logs the
        /// connection failure before wrapping it.
        /// </summary>
        public async Task<ICollection<DatabaseEntry>> FetchDatabases(string serverName)
        {
            Server server = null;
            try
            {
                server = _sqlServerConnector.ConnectToServer(serverName, true);
                return await FetchDatabases(server);
            }
            catch (ConnectionFailureException e)
            {
                _logger.Error(e, "{message}", "Error while fetching databases - connection failure");
                throw new ServerConectionFailedException(serverName, e);
            }
            finally
            {
                server?.ConnectionContext.Disconnect();
            }
        }

        /// <summary>
        /// Lista dostępnych baz danych
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        private async Task<ICollection<DatabaseEntry>> FetchDatabases(Server server)
        {
            try
            {
                var databaseNames = await _databaseInfoProvider.GetDatabaseNames(server.ConnectionContext.ConnectionString, CancellationToken.None);
                return databaseNames.Select(dbName => new DatabaseEntry(dbName?.ToLower())).ToList();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                _logger.Error(ex, "{message}", "Error while fetching databases");

                // Error number 18456 maps to DatabaseAuthenticationException; any other number
                // becomes ConnectionFailureException, which the public overloads rewrap as
                // ServerConectionFailedException.
                if (ex.Number == 18456)
                {
                    throw new DatabaseAuthenticationException();
                }

                throw new ConnectionFailureException("Connection Error", ex);
            }
        }


        /// <summary>
        /// Ładuje bibliotekę MSSQLSERVER "Management Objects - SMO".
        /// </summary>
        /// <returns>Zwraca wartość true jeżeli ładowanie powiodło się, lub false wpp</returns>
        public bool LoadSmo()
        {
            // Returns true only when the connector initialises; a FileLoadException returns false,
            // and exception types not caught below propagate to the caller.
            try
            {
                _sqlServerConnector.Init();

                _logger.Info("{message}", "Sql server connector initialized successfully");
                return true;
            }
            catch (FileLoadException ex)
            {
                _logger.Error(ex, "{message}", "Sql server connector initialization error");
                return false;
            }
            catch (FileNotFoundException ex)
            {
                _logger.Error(ex, "{message}", "Sql server connector initialization error");
                // A missing file is treated as a failed load only when the message carries the
                // token; any other missing file is rethrown.
                if (ex.Message.Contains("PublicKeyToken=89845dcd8080cc91"))
                {                    
                    return false;
                }

                throw;
            }
        }


        /// <summary>
        /// Steps run in a fixed order: arguments, temp folder, server and database lookup, backup
        /// objects, status update, dump, LSN, file check, size.
        /// </summary>
        public async Task<BackupInformationData> DoBackup(IDatabaseBackupTask taskConfiguration, BackupFileNameFilter backupFilter, DateTime backupTime, string temporaryPath, IBackupExecutionOption backupExecutionOption, ITransferInformation transferGroup, bool isRetry, CancellationToken cancellationToken)
        {
            // Runs before the try block, so null arguments surface as ArgumentNullException
            // instead of being wrapped as DatabaseBackupFailedException.
            ValidateBackupData(taskConfiguration, backupFilter);

            // Declared outside the try so the generic handler can pass it to HandleSqlException;
            // it is still null if the failure happens before it is created.
            BackupInformationData data = null;

            try
            {
                string fullTempPath = CreateTempPathDirectoryIfNeeded(taskConfiguration, temporaryPath);
                var (server, database) = await _serverConnectionManager.FetchDatabasesNamesFromServer(taskConfiguration, cancellationToken);               
                
                data = BackupDataObjectsCreator.CreateBackupInformationData(taskConfiguration, backupFilter, backupTime, backupExecutionOption, fullTempPath, database, server);
                Backup backup = BackupDataObjectsCreator.CreateBackupData(backupFilter, backupTime, data, database, server, _verifyServerVersion);

                // The transfer group reports MakingDump only once the backup objects are ready and
                // just before the dump runs.
                transferGroup.Status = TransferGroupDetailedStatus.MakingDump;

                try
                {
                    _backupFunction(backup, server);
                }
                catch (Exception e)
                {
                    // The "as" cast yields null for exceptions that are not a
                    // Microsoft.Data.SqlClient SqlException, and that null goes to the checker. A
                    // failing retry propagates to the outer catch blocks.
                    if (Workflow.Services.Impl.SqlExceptionChecker.IsCompressionError(e as Microsoft.Data.SqlClient.SqlException))
                    {
                        RetryBackupWithoutCompression(backup, data, server);
                    }
                    else
                    {
                        throw;
                    }
                }

                // The LSN is recorded only after the dump, or its retry, completed without
                // throwing.
                _backupLSNManager.SaveLSNToBackupInformationData(taskConfiguration, backupExecutionOption, data, server);

                // A missing file throws SQLServerBackupException, which the generic catch below
                // handles like any other failure.
                ValidateBackupFileExistence(data);

                // The size stored as UncompressedSize is the size of the file on disk after the
                // dump.
                data.UncompressedSize = _fileInfoProvider.GetFileSize(data.PathToFile);

                return data;
            }
            catch (DifferentialBackupFailedException) { throw;  }
            catch (DatabaseNotFoundException) { throw; }
            catch (UnauthorizedAccessException) { throw; }
            catch (SqliteException sqlEx)
            {
                // A locked SQLite database becomes SynchDatabaseIsLockedException; any other
                // SqliteException is rethrown unchanged.
                if (Workflow.Services.Impl.SQLiteExceptionChecker.IsDatabaseLockedError(sqlEx))
                {
                    throw new SynchDatabaseIsLockedException();
                }
                
                throw;
            }
            catch (Exception e)
            {
                // Checked first, so any failure that happens while cancellation is requested is
                // reported as UploadCancelledByUserException, whatever its real cause.
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new UploadCancelledByUserException();
                }
                
                // HandleSqlException may throw a more specific exception; if it returns, the
                // generic DatabaseBackupFailedException with the original message is thrown.
                HandleSqlException(taskConfiguration, data, e);

                throw new DatabaseBackupFailedException(e.Message, e);
            }
        }

        #region Private Helper Methods for DoBackup

        private static void ValidateBackupData(IDatabaseBackupTask taskConfiguration, BackupFileNameFilter backupFilter)
        {
            if (taskConfiguration == null)
            {
                throw new ArgumentNullException(nameof(taskConfiguration));
            }

            if (backupFilter == null)
            {
                throw new ArgumentNullException(nameof(backupFilter));
            }
        }

        /// <summary>
        /// Combines the base and task-relative paths, for example "C:\tmp" and "job1" give
        /// "C:\tmp\job1". Directory.CreateDirectory also creates any missing parent folders.
        /// </summary>
        private static string CreateTempPathDirectoryIfNeeded(IDatabaseBackupTask taskConfiguration, string temporaryPath)
        {
            string fullTempPath = Path.Combine(temporaryPath, taskConfiguration.TemporaryLocalPath);
            if (!Directory.Exists(fullTempPath))
            {
                Directory.CreateDirectory(fullTempPath);
            }
            
            return fullTempPath;
        }

        /// <summary>
        /// Logs the rejected compression option, then switches compression off on both the Backup
        /// object and the backup data, so the recorded information matches the file, and runs the
        /// same Backup again.
        /// </summary>
        private void RetryBackupWithoutCompression(Backup backup, BackupInformationData data, Server server)
        {
            _logger.Warn("{message} {compression options}", "Compression is not supported", backup.CompressionOption);

            backup.CompressionOption = BackupCompressionOptions.Off;
            data.ServerCompression = false;

            _backupFunction(backup, server);
        }

        private void ValidateBackupFileExistence(BackupInformationData data)
        {
            if (!_fileInfoProvider.FileExists(data.PathToFile))
            {
                throw new SQLServerBackupException("Backup file does not exists but backup is done (possibly with errors).");
            }
        }

        /// <summary>
        /// Looks two InnerException levels down for a SqlException and throws the first mapping
        /// that applies: the checker's exception, then missing permissions, then a generic server
        /// problem. It returns normally when none applies.
        /// </summary>
        private void HandleSqlException(IDatabaseBackupTask taskConfiguration, BackupInformationData data, Exception e)
        {
            var sqlException = e.InnerException?.InnerException as SqlException;
            _logger.Error("{message} {sqlExceptionNumber} {exceptionType}", "Sql Exception occured during dump", sqlException?.Number, sqlException?.GetType());

            var detectedException = Workflow.Services.Impl.SqlExceptionChecker.DetermineException(sqlException, data);
            if (detectedException != null)
            {
                throw detectedException;
            }

            // Runs even when no SqlException was found, and it opens a separate connection through
            // the permissions validator.
            bool hasPermissions = VerifyPermission(taskConfiguration);
            if (!hasPermissions)
            {
                throw new NoBackupPermissionException(e.InnerException);
            }

            if (sqlException != null)
            {
                throw new DatabaseServerProblemException("MSSQL Server error occured", e.InnerException);
            }
        }

        #endregion Private Helper Methods for DoBackup


        /// <summary>
        /// For WindowsNT the user and password come from the credentials store by CredentialsId;
        /// other authentication types pass null for both. CredentialsId.Value throws if the id has
        /// no value.
        /// </summary>
        public bool VerifyPermission(IDatabaseBackupTask task)
        {
            DbBackupParams conn;
            
            if (task.AuthenticationType == AuthenticationType.WindowsNT)
            {                
                var credentials = _credentialsStore.TryFindCredentials((int)task.CredentialsId.Value);
                conn = new DbBackupParams(credentials.User, credentials.Password, task.Server, task.AuthenticationType);
            }
            else
            {
                conn = new DbBackupParams(null, null, task.Server, task.AuthenticationType);
            }
            
            return _permissionsValidator.VerifyPermission(conn, task.DatabaseName, _logger, _sqlServerConnector);
        }


        /// <summary>
        /// Always reports 0.
        /// </summary>
        public int Version => 0;



        /// <summary>
        /// Przywraca stan bazy danych za pomocą zrzutu dziennika.
        /// </summary>
        /// <param name="server">Połączenie do serwera</param>
        /// <param name="logBackupPath">Ścieżka do pliku zrzutu dziennika.</param>
        /// <param name="databaseName">Nazwa bazy danych</param>
        /// <param name="noRecovery">Czy nie uruchamiać recovery</param>
        /// <param name="cancellationToken">tokent wstrzymania</param>
        /// <returns>LSN zrzutu dziennika jeżeli noRecovery == false, w przeciwnym przypadku null</returns>
        public async Task<decimal?> RestoreTransactionLogBackup(ServerConnectionInfo server, string logBackupPath, string databaseName, bool noRecovery, CancellationToken cancellationToken)
        {
            // The method has no await, so the connection, the restore and the polling loop all run
            // on the caller's thread before the task is returned.
            Server srv = GetServer(server);
            decimal? lastLsnTransactionLogBackup = null;
            var backupDevice = new BackupDeviceItem(logBackupPath, DeviceType.File);
            var rs = new Restore();

            try
            {
                // Subscribed before the restore starts, so every progress step is re-raised
                // through PercentComplete.
                rs.PercentComplete += rs_PercentComplete;
                rs.Database = databaseName;
                rs.NoRecovery = noRecovery;
                rs.Devices.Add(backupDevice);

                // proces połączenia z bazą i przywrócenia zrzutu dziennika transakcji
                // liczenie LSN odbywa się zaraz po pomyślnym przywróceniu zrzutu dziennika
                rs.SqlRestoreAsync(srv);

                // sprawdzenie canceletion token source
                while (rs.AsyncStatus.ExecutionStatus == ExecutionStatus.InProgress)
                {
                    // The loop checks the token on every pass with no delay between status reads.
                    cancellationToken.ThrowIfCancellationRequested();
                }

                // Any final status other than Succeeded is wrapped in
                // TransactionLogRestoreException together with SMO's last exception.
                if (rs.AsyncStatus.ExecutionStatus != ExecutionStatus.Succeeded)
                    throw new TransactionLogRestoreException(rs.AsyncStatus.LastException);

                // The LSN is read only when recovery runs; with noRecovery the method returns
                // null.
                if (!noRecovery)
                    lastLsnTransactionLogBackup = _lsnProvider.GetLastLsn(logBackupPath, srv);
            }
            catch (OperationCanceledException)
            {
                rs.Abort();
                srv.KillAllProcesses(databaseName);
            }
            finally
            {
                // The device is detached in finally after success, failure or cancellation.
                rs.Devices.Remove(backupDevice);
            }

            return lastLsnTransactionLogBackup;
        }

        /// <summary>
        /// Przywraca stan bazy danych używając różnicowy zrzut
        /// </summary>
        /// <param name="diffBackupPath">Ścieżka do różnicowego zrzutu</param>
        /// <param name="server">Połączenie do serwera</param>
        /// <param name="databaseName">Nazwa bazy danych</param>
        /// <param name="noRecovery">Czy nie uruchamiać recovery</param>
        /// <param name="cancellationToken">tokent wstrzymania</param>
        /// <returns></returns>
        public async Task RestoreDifferentialBackup(ServerConnectionInfo server, string diffBackupPath, string databaseName, bool noRecovery, CancellationToken cancellationToken)
        {
            // Uses the same connect, start and poll sequence as the log restore, but reports no
            // LSN.
            Server srv = GetServer(server);
            var backupDevice = new BackupDeviceItem(diffBackupPath, DeviceType.File);
            var rs = new Restore();

            try
            {
                rs.PercentComplete += rs_PercentComplete;
                rs.Database = databaseName;
                rs.NoRecovery = noRecovery;
                rs.Devices.Add(backupDevice);

                // proces połączenia z bazą i przywrócenia zrzutu
                rs.SqlRestoreAsync(srv);

                //sprawdzenie canceletion token source
                while (rs.AsyncStatus.ExecutionStatus == ExecutionStatus.InProgress)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }

                // Rethrows SMO's last exception directly rather than wrapping it.
                if (rs.AsyncStatus.ExecutionStatus != ExecutionStatus.Succeeded)
                    throw rs.AsyncStatus.LastException;
            }
            catch (OperationCanceledException)
            {
                rs.Abort();
                srv.KillAllProcesses(databaseName);
            }
            finally
            {
                rs.Devices.Remove(backupDevice);
            }
        }

        /// <summary>
        /// Przywraca stan bazy danych za pomocą pełnego zrzutu bazy danych.
        /// </summary>
        /// <param name="server">Połączenie do serwera</param>
        /// <param name="fullBackupPath">Ścieżka do zrzutu pełnego</param>
        /// <param name="databaseName">Nazwa bazy danych</param>
        /// <param name="noRecovery">Czy nie uruchamiać recovery</param>
        /// <param name="needRelocation">Czy należy dokonać relokacji plików bazy danych</param>
        /// <param name="cancellationToken">tokent wstrzymania</param>
        /// <returns></returns>
        public async Task RestoreFullBackup(ServerConnectionInfo server, string fullBackupPath, string databaseName, bool noRecovery, bool needRelocation, CancellationToken cancellationToken)
        {
            // Works like the other restores and can also replace an existing database; file
            // relocation happens whether or not needRelocation is set.
            Server srv = GetServer(server);
            var bdi = new BackupDeviceItem(fullBackupPath, DeviceType.File);
            var rs = new Restore();

            try
            {
                rs.PercentComplete += rs_PercentComplete;
                rs.Devices.Add(bdi);
                rs.NoRecovery = noRecovery;
                rs.Database = databaseName;

                // Replacing an existing database needs ReplaceDatabase and no open sessions, so
                // processes on the database are killed first.
                if (needRelocation)
                {
                    rs.ReplaceDatabase = true;
                    srv.KillAllProcesses(databaseName);
                    rs.Wait();
                }

                // Must run before SqlRestoreAsync, because the relocation entries are read when
                // the restore starts.
                RelocateDatabaseFiles(srv, rs, databaseName);

                // proces połączenia z bazą i przywrócenia zrzutu
                rs.SqlRestoreAsync(srv);

                //sprawdzenie canceletion token source
                while (rs.AsyncStatus.ExecutionStatus == ExecutionStatus.InProgress)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }

                //sprawdzenie stanu restore procesu
                if (rs.AsyncStatus.ExecutionStatus == ExecutionStatus.Failed)
                {
                    throw rs.AsyncStatus.LastException;
                }
            }
            catch (OperationCanceledException)
            {
                rs.Abort();
                srv.KillAllProcesses(databaseName);
            }
            finally
            {
                rs.Devices.Remove(bdi);
            }
        }

        /// <summary>
        /// Runs a table check with no repair; the method returns true whenever the check call does
        /// not throw, whatever messages it returns.
        /// </summary>
        public bool CheckDb(ServerConnectionInfo server, string databaseName)
        {
            // Connects with the stored login unless the authentication type is WindowsNT.
            Server dbServer = server.AuthenticationType == AuthenticationType.WindowsNT ? _sqlServerConnector.ConnectToServer(server.SelectedServer, false) : _sqlServerConnector.ConnectToServer(server.SelectedServer, server.Login, server.Password, false);

            try
            {
                Database db = new Database(dbServer, databaseName);
                System.Collections.Specialized.StringCollection result = db.CheckTables(RepairType.None, RepairOptions.AllErrorMessages);
                return true;
            }
            catch (Exception e)
            {
                // A permission error is logged as a warning and rethrown as
                // DatabaseVerificationPermissionException; any other exception is logged and gives
                // false.
                if (Workflow.Services.Impl.SqlExceptionChecker.IsDbccCheckPermissionError(e))
                {
                    _logger.Warn(e, "{message}", $"DBCC CHECKDB verification skipped for database '{databaseName}' - insufficient permissions");
                    throw new DatabaseVerificationPermissionException($"Insufficient permissions to run DBCC CHECKDB for database '{databaseName}'", e);
                }
                
                _logger.Error(e);
                return false;
            }
        }

        /// <summary>
        /// Dokonuje relokacji plików danych i dziennika bazy danych, zapobieganiu kolizji nazw plików przy przywracaniu pełnych zrzutów bazy danych używając nowej nazwy dla przywróconych plików
        /// </summary>
        /// <param name="srv">Połączenie z serwerem</param>
        /// <param name="rs">Restore z MSSQL SMO</param>
        /// <param name="newDatabaseName">Nazwa przywracanej bazy danych</param>
        private void RelocateDatabaseFiles(Server srv, Restore rs, string newDatabaseName)
        {
            var dataFileRelocation = new RelocateFile();
            DataRowCollection restoreFileListRows = rs.ReadFileList(srv).Rows;
            string dataPhysicalName = rs.ReadFileList(srv).Rows[0][1] as string;

            dataFileRelocation.LogicalFileName = rs.ReadFileList(srv).Rows[0][0] as string;
            // Keeps the original extension with the new name; for example a data file
            // "D:\data\Sales.mdf" restored as "SalesCopy" goes to MasterDBPath\SalesCopy.mdf.
            dataFileRelocation.PhysicalFileName = System.IO.Path.Combine(srv.MasterDBPath, newDatabaseName + System.IO.Path.GetExtension(dataPhysicalName));

            var logFileRelocation = new RelocateFile();
            string logPhysicalName = rs.ReadFileList(srv).Rows[1][1] as string;

            logFileRelocation.LogicalFileName = rs.ReadFileList(srv).Rows[1][0] as string;
            // The log file goes to the server's default log folder, so "Sales_log.ldf" becomes
            // MasterDBLogPath\SalesCopy.ldf.
            logFileRelocation.PhysicalFileName = System.IO.Path.Combine(srv.MasterDBLogPath, newDatabaseName + System.IO.Path.GetExtension(logPhysicalName));

            rs.RelocateFiles.Add(dataFileRelocation);
            rs.RelocateFiles.Add(logFileRelocation);
        }

        /// <summary>
        /// Raised for the progress of any restore started by this instance, carrying the percentage
        /// reported by SMO.
        /// </summary>
        public event EventHandler<CoreStructure.MSSqlServerBackup.DbFacadeInterfaces.PercentCompleteEventArgs> PercentComplete;

        /// <summary>
        /// Converts SMO's progress event into the facade's event type, keeping the same percentage.
        /// </summary>
        private void rs_PercentComplete(object sender, Microsoft.SqlServer.Management.Smo.PercentCompleteEventArgs e)
        {
            PercentComplete?.Invoke(this, new CoreStructure.MSSqlServerBackup.DbFacadeInterfaces.PercentCompleteEventArgs(e.Percent));
        }

        /// <summary>
        /// Returns the lower-cased names from FetchDatabases; connection failures surface as
        /// ServerConectionFailedException.
        /// </summary>
        public async Task<List<string>> GetDatabaseNames(string serverName)
        {            
            ICollection<DatabaseEntry> databaseInformation = await FetchDatabases(serverName);
            return databaseInformation.Select(x => x.DatabaseName).ToList();
        }

        /// <summary>
        /// Same as the overload above but connects with the given login and password.
        /// </summary>
        public async Task<List<string>> GetDatabaseNames(string serverName, string login, string password)
        {            
            ICollection<DatabaseEntry> databaseInformation = await FetchDatabases(serverName, login, password);
            return databaseInformation.Select(x => x.DatabaseName).ToList();
        }

        /// <summary>
        /// Opens a new connection on each call, using the login only when the authentication type
        /// is not WindowsNT.
        /// </summary>
        private Server GetServer(ServerConnectionInfo connectionInfo)
        {
            Server result = connectionInfo.AuthenticationType == AuthenticationType.WindowsNT ? 
                        _sqlServerConnector.ConnectToServer(connectionInfo.SelectedServer, false) :
                        _sqlServerConnector.ConnectToServer(connectionInfo.SelectedServer, connectionInfo.Login, connectionInfo.Password, false);

            return result;
        }
    }
}
