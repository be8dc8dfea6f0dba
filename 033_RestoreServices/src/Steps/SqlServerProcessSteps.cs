/*
 * Runs the SQL Server restore steps through an SMO wrapper: full, differential and transaction-log
 * restores, plus a database check, each reported to the progress handler inherited from the base
 * class. Each restore subscribes the matching progress callback to the wrapper's PercentComplete
 * event for its duration and removes it in a finally block. Errors are mapped to issue reasons
 * before the step is marked failed, and SMO management errors go through
 * HandleSqlServerManagementException, which reads the exception text. The full restore rethrows
 * nothing, while the differential and log restores rethrow management and unclassified errors but
 * not connection or SQL errors.
 */
using System;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.FileDownloader;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MSSqlServerBackup.DbFacadeInterfaces;
using CoreStructure.RestoreServices.Steps;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.Workflow.Services.Impl;
using NLog;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.RestoreServices.RestoreState.Enums;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using System.Linq;
using System.IO;
using System.Collections.Generic;

namespace RestoreServices.Steps
{
    public class SqlServerProcessSteps : RestoreProcessStepsBase, ISqlServerProcessSteps
    {
        private readonly ISmoWrapper _smoWrapper;

        public SqlServerProcessSteps(IFileDownloader fileDownloader, IFilesManager filesManager, ISmoWrapper smoWrapper, ILogger logger) : base(fileDownloader, filesManager, logger)
        {
            _smoWrapper = smoWrapper;
        }

        /// <summary>
        /// noRecovery leaves the database in a restoring state so that differential or log backups
        /// can be applied afterwards.
        /// </summary>
        public async Task RestoreFullDumpStep(ServerConnectionInfo serverConnectionInfo, string dbName, string backupPath, CancellationToken cancellationToken, bool noRecovery = false)
        {
            CheckProgressHandler();
            cancellationToken.ThrowIfCancellationRequested();

            // The subscription lasts only for this call. The finally block removes it so that
            // callbacks do not pile up on the wrapper across restores.
            _smoWrapper.PercentComplete += progressHandler.RestoreFullProgressChanged;
            progressHandler.NewStep(ActionTypeEnum.FullBackupRestore);
            // None of the catch blocks below rethrows, so a failed full restore is only logged and
            // reported, and the caller sees the method complete normally.
            try
            {
                await _smoWrapper.RestoreFullBackup(serverConnectionInfo, backupPath, dbName, noRecovery, true, cancellationToken: cancellationToken);
                progressHandler.SuccessfulCompletedStep(ActionTypeEnum.FullBackupRestore);
            }
            catch (SqlServerManagementException ex)
            {
                HandleSqlServerManagementException(ex, ActionTypeEnum.FullBackupRestore);
            }
            catch (ConnectionFailureException ex)
            {
                _logger.Error("{message} {exception}", $"{ActionTypeEnum.FullBackupRestore} error. Could not connect to server", ex);
                progressHandler.ErrorCompletedStep(ActionTypeEnum.FullBackupRestore, IssueReason.DatabaseConnection);
            }
            catch (SqlException ex)
            {
                _logger.Error("{message} {exception}", $"{ActionTypeEnum.FullBackupRestore} error", ex);
                progressHandler.ErrorCompletedStep(ActionTypeEnum.FullBackupRestore, IssueReason.DatabaseServerProblem);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "{message}", "Restore Full Error");
                progressHandler.ErrorCompletedStep(ActionTypeEnum.FullBackupRestore);
            }
            finally
            {
                _smoWrapper.PercentComplete -= progressHandler.RestoreFullProgressChanged;
            }
        }

        public async Task RestoreDiffDumpStep(ServerConnectionInfo serverConnectionInfo, string dbName, string diffBackupPath, CancellationToken cancellationToken, bool noRecovery = false)
        {
            CheckProgressHandler();
            cancellationToken.ThrowIfCancellationRequested();

            _smoWrapper.PercentComplete += progressHandler.RestoreDiffProgressChanged;
            progressHandler.NewStep(ActionTypeEnum.DifferentialBackupRestore);
            try
            {
                await _smoWrapper.RestoreDifferentialBackup(serverConnectionInfo, diffBackupPath, dbName, noRecovery, cancellationToken);
                progressHandler.SuccessfulCompletedStep(ActionTypeEnum.DifferentialBackupRestore);
            }
            catch (SqlServerManagementException ex)
            {
                HandleSqlServerManagementException(ex, ActionTypeEnum.DifferentialBackupRestore);
                // Rethrown after the message has been classified and the step reported, so the
                // caller still sees the management error.
                throw;
            }
            catch (ConnectionFailureException ex)
            {
                _logger.Error("{message} {exception}", $"{ActionTypeEnum.DifferentialBackupRestore} error. Could not connect to server", ex);
                // Connection failures map to DatabaseConnection and SQL errors to
                // DatabaseServerProblem; neither is rethrown, so the method returns normally after
                // reporting.
                progressHandler.ErrorCompletedStep(ActionTypeEnum.DifferentialBackupRestore, IssueReason.DatabaseConnection);
            }
            catch (SqlException ex)
            {
                _logger.Error("{message} {exception}", $"{ActionTypeEnum.DifferentialBackupRestore} error", ex);
                progressHandler.ErrorCompletedStep(ActionTypeEnum.DifferentialBackupRestore, IssueReason.DatabaseServerProblem);
            }
            catch (Exception)
            {
                _logger.Error("{message}", "Restore Diff error");
                progressHandler.ErrorCompletedStep(ActionTypeEnum.DifferentialBackupRestore);
                throw;
            }
            finally
            {
                _smoWrapper.PercentComplete -= progressHandler.RestoreDiffProgressChanged;
            }
        }

        public async Task<decimal?> RestoreLogDumpStep(ServerConnectionInfo serverConnectionInfo, string dbName, string downloadFolder, List<DumpDetails> transactionLogDumpsDetails, CancellationToken cancellationToken)
        {
            // Stays null when the list is empty. After a caught connection or SQL error it holds
            // the value from the last log that did restore, if any.
            decimal? lastLsnTransactionLogBackup = null;
            CheckProgressHandler();
            cancellationToken.ThrowIfCancellationRequested();

            _smoWrapper.PercentComplete += progressHandler.RestoreLogProgressChanged;
            progressHandler.NewStep(ActionTypeEnum.TransactionLogBackupRestore);

            try
            {
                // Example: logs with Ids 7, 3 and 5 run in the order 3, 5, 7, with 3 and 5 under
                // NORECOVERY and 7 recovering the database. An empty list restores nothing and
                // still marks the step successful.
                var orderedLogDumpsDetails = transactionLogDumpsDetails.OrderBy(x => x.Id).ToList();
                foreach (var transactionLogDumpDetails in orderedLogDumpsDetails)
                {
                    // Every log file except the last one in Id order is restored with NORECOVERY
                    // so the next log can still be applied; only the last leaves the database
                    // recovered. Position is taken in the Id-sorted order.
                    var noRecovery = orderedLogDumpsDetails.IndexOf(transactionLogDumpDetails) != orderedLogDumpsDetails.Count - 1;
                    // Each log is read from <download folder>/<Id>.trn. The LSN returned by each
                    // restore overwrites the previous one, so the method returns the value from
                    // the last log.
                    lastLsnTransactionLogBackup = await _smoWrapper.RestoreTransactionLogBackup(serverConnectionInfo, Path.Combine(downloadFolder, transactionLogDumpDetails.Id.ToString()) + ".trn", dbName, noRecovery, cancellationToken);
                }

                progressHandler.SuccessfulCompletedStep(ActionTypeEnum.TransactionLogBackupRestore);
            }
            catch (SqlServerManagementException ex)
            {
                HandleSqlServerManagementException(ex, ActionTypeEnum.TransactionLogBackupRestore);
                throw;
            }
            catch (ConnectionFailureException ex)
            {
                _logger.Error("{message} {exception}", $"{ActionTypeEnum.TransactionLogBackupRestore} error. Could not connect to server", ex);
                progressHandler.ErrorCompletedStep(ActionTypeEnum.TransactionLogBackupRestore, IssueReason.DatabaseConnection);
            }
            catch (SqlException ex)
            {
                _logger.Error("{message} {exception}", $"{ActionTypeEnum.TransactionLogBackupRestore} error", ex);
                progressHandler.ErrorCompletedStep(ActionTypeEnum.TransactionLogBackupRestore, IssueReason.DatabaseServerProblem);
            }
            catch (Exception)
            {
                _logger.Error("{message}", "Restore transaction log error");
                progressHandler.ErrorCompletedStep(ActionTypeEnum.TransactionLogBackupRestore);
                throw;
            }
            finally
            {
                _smoWrapper.PercentComplete -= progressHandler.RestoreLogProgressChanged;
            }

            return lastLsnTransactionLogBackup;
        }

        public override RestoreOutcome CheckDbStep(DatabaseRestoreDefinition restoreRequest)
        {
            CheckProgressHandler();
            // Unlike the restore steps, this method catches only the permission exception; any
            // other error from CheckDb propagates to the caller.
            progressHandler.NewStep(ActionTypeEnum.DatabaseVerification);

            try
            {
                // A false result means the check ran and failed. It is reported as
                // DatabaseIsDamaged and returned as an Error outcome.
                if (!_smoWrapper.CheckDb(restoreRequest.ServerConnectionInfo, restoreRequest.DbName))
                {
                    progressHandler.ErrorCompletedStep(ActionTypeEnum.DatabaseVerification, IssueReason.DatabaseIsDamaged);
                    return RestoreOutcome.Error;
                }

                progressHandler.SuccessfulCompletedStep(ActionTypeEnum.DatabaseVerification);
                return RestoreOutcome.Success;
            }
            catch (DatabaseVerificationPermissionException)
            {
                // Lack of permission to verify is a warning rather than a failure, so the restore
                // ends with a Warning outcome.
                progressHandler.WarningCompletedStep(ActionTypeEnum.DatabaseVerification, IssueReason.DatabaseVerificationNoPermission);
                return RestoreOutcome.Warning;
            }
        }

        private void HandleSqlServerManagementException(SqlServerManagementException ex, ActionTypeEnum actionTypeEnum)
        {
            _logger.Error(ex, "{message}", $"{actionTypeEnum} error");
            
            // Matching is on message text: "incompatible" together with "version", or "is
            // incorrectly formed", means a corrupt or unsupported dump, and "cannot be
            // overwritten" means users are active on the target. Anything else stays
            // UnknownProblem.
            var issueReason = IssueReason.UnknownProblem;
            if ((ex.Message.Contains("incompatible") && ex.Message.Contains("version")) || ex.Message.Contains("is incorrectly formed"))
            {
                issueReason = IssueReason.CorruptedOrNotSupportedDump;
            }
            else if (ex.Message.Contains("cannot be overwritten"))
            {
                issueReason = IssueReason.ActiveUsersInReceiverSQL;
            }

            // Checked last, so a privileges error found two levels down the inner exceptions
            // overrides any reason taken from the message.
            if((ex.InnerException?.InnerException as SqlException).IsBackupPrivilegesError())
            {
                issueReason = IssueReason.MissingRestorePrivilegesReceiverDb;
            }

            // Only reports the failure; the calling step decides whether the exception is
            // rethrown.
            progressHandler.ErrorCompletedStep(actionTypeEnum, issueReason);
        }
    }
}
