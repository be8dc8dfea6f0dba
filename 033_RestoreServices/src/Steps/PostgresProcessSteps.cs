/*
 * Restore steps for Postgres, built on the shared base steps. The full dump restore is handed to
 * the Postgres database wrapper and reported as one step that goes from 0 to 100 percent. Each
 * failure is logged, marked on the progress handler with a matching issue reason, and rethrown.
 * Database verification is reported as a step that succeeds at once. A progress handler must be
 * set through SetProgressHandler before either step runs, or ProgressHandlerNotSetException is
 * thrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FileDownloader;
using CoreStructure.MSSqlServerBackup.DbFacadeInterfaces;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.PostgreSQLBackup.Backup;
using CoreStructure.PostgreSQLBackup.Exceptions;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.RestoreState.Enums;
using CoreStructure.RestoreServices.Steps;
using MiddleLayer.Crypt;
using MiddleLayer.Crypt.Exceptions;
using MSSqlServerBackup.Exceptions;
using NLog;

namespace RestoreServices.Steps
{
    public class PostgresProcessSteps: RestoreProcessStepsBase, IPostgresProcessSteps
    {
        private readonly IPostgresDatabaseWrapper _postgresDatabaseWrapper;

        public PostgresProcessSteps(IFileDownloader fileDownloader, IFilesManager filesManager, ILogger logger, IPostgresDatabaseWrapper postgresDatabaseWrapper)
            : base(fileDownloader, filesManager,logger)
        {
            _postgresDatabaseWrapper = postgresDatabaseWrapper;
        }
       
        /// <summary>
        /// Progress is reported only at 0 and 100 percent, around the single wrapper call.
        /// </summary>
        public async Task RestoreFullDumpStep(PostgresServerConnectionInfo serverConnectionInfo, PostgresConfigApiModel postgresConfig, string dbName, string backupPath, CancellationToken cancellationToken)
        {
            CheckProgressHandler();
            progressHandler.NewStep(ActionTypeEnum.FullBackupRestore);
            try
            {
                progressHandler.RestoreFullProgressChanged(new PercentCompleteEventArgs(0));
                await _postgresDatabaseWrapper.SingleDbRestore(serverConnectionInfo, postgresConfig ,dbName, backupPath, cancellationToken);
                progressHandler.RestoreFullProgressChanged(new PercentCompleteEventArgs(100));
                progressHandler.SuccessfulCompletedStep(ActionTypeEnum.FullBackupRestore);
            }
            catch (PostgresServerConnectionException ex)
            {
                _logger.Error("{message} {ex}", "Restore Full Error", ex.Message);
                progressHandler.ErrorCompletedStep(ActionTypeEnum.FullBackupRestore, IssueReason.PostgresServerConnectionProblem);
                throw;
            }
            catch (NoBackupPermissionException ex)
            {
                _logger.Error("{message} {ex}", "Restore Full Error", ex.Message);
                progressHandler.ErrorCompletedStep(ActionTypeEnum.FullBackupRestore, IssueReason.NoBackupPrivileges);
                throw;
            }
            catch (PostgresUnknownDumpProcessException e) when (e.Message.Contains("25001:"))
            {
                _logger.Error("{message} {ex}", "Restore Full Error", e.Message);
                progressHandler.ErrorCompletedStep(ActionTypeEnum.FullBackupRestore, IssueReason.DuringDumpTransactionLeftError);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error("{message} {ex}", "Restore Full Error", ex.Message);
                progressHandler.ErrorCompletedStep(ActionTypeEnum.FullBackupRestore, IssueReason.UnknownProblem);
                throw;
            }
        }
        
        /// <summary>
        /// No check is run on the restored database. The step is opened and closed as successful,
        /// and the result is always Success.
        /// </summary>
        public override RestoreOutcome CheckDbStep(DatabaseRestoreDefinition restoreRequest)
        {
            CheckProgressHandler();
            progressHandler.NewStep(ActionTypeEnum.DatabaseVerification);
            progressHandler.SuccessfulCompletedStep(ActionTypeEnum.DatabaseVerification);
            return RestoreOutcome.Success;
        }
    }

}
