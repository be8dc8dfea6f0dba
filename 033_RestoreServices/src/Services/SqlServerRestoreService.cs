/*
 * Restores SQL Server databases from downloaded backup files. StartRestoreSingleDb picks a full,
 * differential or transaction log restore by backup type. Each Do method builds local paths in the
 * download folder from dump ids, downloads the dumps, restores them in order (full, then
 * differential, then logs) and deletes the downloaded files. The flag _wasDeleteStepInvoked is
 * reset for each database; it lets a finally block skip the delete that its catch block has
 * already done. After a log restore, the task repository is told to force a full backup and is
 * given the last restored log position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.RestoreState.Enums;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.Steps;
using NLog;
using Communication.BackupTasks;
using Helpers;
using SynchDb.DomainReposities.DatabaseBackup;

namespace RestoreServices.Services
{
    public class SqlServerRestoreService : BaseRestoreService, CoreStructure.RestoreServices.ISqlServerRestoreService
    {
        private readonly ISqlServerProcessSteps _restoreProcessSteps;
        private readonly IMultiDbTaskRepository _multiDbTaskRepository;
        /// <summary>
        /// Set by a catch block after it deletes files, and read by the matching finally block so
        /// the files are deleted only once.
        /// </summary>
        private bool _wasDeleteStepInvoked;

        public SqlServerRestoreService(IRestoreProcessStateHandler restoreProcessStateHandler, ILogger logger, IProgressHandler progressHandler, ILoggedUserContext loggedUserContext,
            ISqlServerProcessSteps restoreProcessSteps, IBackupTasksClient backupTasksClient, IMultiDbTaskRepository multiDbTaskRepository) : base(restoreProcessStateHandler, logger, progressHandler, loggedUserContext, backupTasksClient)
        {
            _restoreProcessSteps = restoreProcessSteps;
            _multiDbTaskRepository = multiDbTaskRepository;
            // Gives the steps the base class progress handler, so step progress and this class's
            // StartProcess, error and cancel calls go to one handler.
            _restoreProcessSteps.SetProgressHandler(_progressHandler);
        }

        /// <summary>
        /// A full or differential request whose backup details are null (the mapper builds none)
        /// restores nothing, yet the database check still runs and the success count still rises.
        /// A log request without log details, as after an alternative chain sent without log files,
        /// fails as one with an empty log list.
        /// </summary>
        protected override async Task StartRestoreSingleDb(Guid restoreGuid, DatabaseRestoreDefinition restoreRequest, int itemIndex, SingleDbOutput output, CancellationToken cancellationToken)
        {
            // An already cancelled token stops here, before progress starts or anything is
            // downloaded.
            cancellationToken.ThrowIfCancellationRequested();
            decimal? lastLsnTransactionLogBackup = null;
            _progressHandler.StartProcess();
            // Must be reset per database, or a failure on an earlier database would stop the next
            // one's finally block from deleting its files.
            _wasDeleteStepInvoked = false;
            switch (restoreRequest.BackupType)
            {
                case DBBackupType.Full:
                    if (restoreRequest.FullDumpDetails != null)
                    {
                        _logger.Info("{message} {dbName}", "Full restore MsSql Db process started", restoreRequest.DbName);
                        await DoFullRestore(restoreRequest.ServerConnectionInfo, restoreRequest.FullDumpDetails, restoreRequest.DbName, cancellationToken);
                    }
                    break;
                case DBBackupType.Differential:
                    // A differential restore needs both the full and the differential dump; if
                    // either is missing, nothing is restored.
                    if (restoreRequest.FullDumpDetails != null && restoreRequest.DifferentialDumpDetails != null)
                    {
                        _logger.Info("{message} {dbName}", "Differential restore MsSql Db process started", restoreRequest.DbName);
                        await DoDifferentialRestore(restoreRequest.ServerConnectionInfo, restoreRequest.FullDumpDetails, restoreRequest.DifferentialDumpDetails, restoreRequest.DbName, cancellationToken);
                    }
                    break;
                case DBBackupType.TransactionLog:
                    if (restoreRequest.FullDumpDetails != null)
                    {
                        _logger.Info("{message} {dbName}", "Transaction log restore MsSql Db process started", restoreRequest.DbName);
                        lastLsnTransactionLogBackup = await DoTransactionLogRestore(restoreRequest.ServerConnectionInfo, restoreRequest.FullDumpDetails, restoreRequest.DifferentialDumpDetails, restoreRequest.TransactionLogDumpsDetails ?? new List<DumpDetails>(), restoreRequest.DbName, restoreRequest.AlternativeBackupRestoreFileId, cancellationToken);
                    }
                    break;
                default:
                    // Any backup type other than the three handled ones is rejected before the
                    // check step runs.
                    throw new ArgumentOutOfRangeException();
            }

            // A restore cancelled inside a Do method is rethrown, so this check and the success
            // count run only for a restore that was not cancelled.
            output.Outcome = _restoreProcessSteps.CheckDbStep(restoreRequest);
            output.SuccessfulRestored++;
            
            // The server name falls back to SelectedServer when SelectedServerWithoutDomain is
            // null; the log position is null when no log was restored.
            if (restoreRequest.BackupType == DBBackupType.TransactionLog)
                _multiDbTaskRepository.SetForceFullBackup(restoreRequest.TaskId, restoreRequest.DbName, restoreRequest.ServerConnectionInfo.SelectedServerWithoutDomain ?? restoreRequest.ServerConnectionInfo.SelectedServer, true, lastLsnTransactionLogBackup);
        }

        private async Task DoFullRestore(CoreStructure.MSSqlServerBackup.ServerConnectionInfo serverConnection, DumpDetails fullDumpDetails, string dbName, CancellationToken cancellationToken)
        {
            // For a dump with Id 42, the path is the download folder plus "42"; that path and
            // "42.bak" both go to ToDumpDownloadData, and only the .bak path is restored and
            // deleted.
            var backupZipPath = Path.Combine(_downloadFolder, fullDumpDetails.Id.ToString());
            var backupPath = "";

            try
            {
                backupPath = backupZipPath + ".bak";

                var fullDumpDownloadDataList = new List<DumpDownloadData>
                {
                    fullDumpDetails.ToDumpDownloadData(backupPath, backupZipPath)
                };

                await _restoreProcessSteps.DumpDownloadStep(fullDumpDownloadDataList, ActionTypeEnum.FullBackupDownload, cancellationToken);

                if (!string.IsNullOrEmpty(backupPath))
                {
                    // The last argument is false here because the full backup is the only file
                    // restored; the chained restores pass true for each file that a later one
                    // follows.
                    await _restoreProcessSteps.RestoreFullDumpStep(serverConnection, dbName, backupPath, cancellationToken, false);
                }
                else
                {
                    _logger.Error("{message}", "Download error");
                    throw new Exception("Download error!");
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported to the progress handler and rethrown, and the
                // finally block still deletes the file.
                _progressHandler.OperationCanceled();
                throw;
            }
            catch (Exception e)
            {
                // Deletes here and sets the flag so the finally block does not delete again. Every
                // failure is reported as a FullBackupRestore step error, whichever step failed.
                await _restoreProcessSteps.DeleteFilesStep(new List<string> { backupPath }, cancellationToken);
                _wasDeleteStepInvoked = true;
                _progressHandler.ErrorCompletedStep(ActionTypeEnum.FullBackupRestore);
                throw e;
            }
            finally
            {
                // On success this is the only delete; after cancellation it runs too, since the
                // catch for cancellation leaves the flag false.
                if (!string.IsNullOrEmpty(backupPath) && !_wasDeleteStepInvoked)
                {
                    await _restoreProcessSteps.DeleteFilesStep(new List<string> { backupPath }, cancellationToken);
                }
            }
        }

        private async Task DoDifferentialRestore(CoreStructure.MSSqlServerBackup.ServerConnectionInfo serverConnection, DumpDetails fullDumpDetails, DumpDetails diffDumpDetails, string dbName, CancellationToken cancellationToken)
        {
            var backupFullZipPath = Path.Combine(_downloadFolder, fullDumpDetails.Id.ToString());
            var fullBackupPath = "";

            var backupDiffZipPath = Path.Combine(_downloadFolder, diffDumpDetails.Id.ToString());
            var diffBackupPath = "";

            try
            {
                diffBackupPath = backupDiffZipPath + ".bak";
                fullBackupPath = backupFullZipPath + ".bak";

                var fullDumpDownloadDataList = new List<DumpDownloadData>
                {
                    fullDumpDetails.ToDumpDownloadData(fullBackupPath, backupFullZipPath)
                };
                var diffDumpDownloadDataList = new List<DumpDownloadData>
                {
                    diffDumpDetails.ToDumpDownloadData(diffBackupPath, backupDiffZipPath)
                };

                await _restoreProcessSteps.DumpDownloadStep(fullDumpDownloadDataList, ActionTypeEnum.FullBackupDownload, cancellationToken);
                await _restoreProcessSteps.DumpDownloadStep(diffDumpDownloadDataList, ActionTypeEnum.DifferentialBackupDownload,  cancellationToken);
                
                // Reads the size of the downloaded differential .bak file, so the file must exist
                // once the download step returns. The progress handler uses it as the uncompressed
                // size for the differential restore step.
                var fullDiffLength = new FileInfo(diffBackupPath).Length;
                _progressHandler.SetUncompressedDumpSize(ActionTypeEnum.DifferentialBackupRestore,fullDiffLength);
                
                if (!string.IsNullOrEmpty(diffBackupPath) && !string.IsNullOrEmpty(fullBackupPath))
                {
                    // The full backup is restored with true and the differential with false, so
                    // the differential is the last file applied.
                    await _restoreProcessSteps.RestoreFullDumpStep(serverConnection, dbName, fullBackupPath, cancellationToken, true);
                    await _restoreProcessSteps.RestoreDiffDumpStep(serverConnection, dbName, diffBackupPath, cancellationToken, false);
                }
                else
                {
                    _logger.Error("{message}", "Download error");
                    throw new Exception("Download error!");
                }
            }
            catch (OperationCanceledException)
            {
                _progressHandler.OperationCanceled();
                throw;
            }
            catch (Exception e)
            {
                // Both paths were set before any step ran, so both are always in the delete list.
                await _restoreProcessSteps.DeleteFilesStep(new List<string> { fullBackupPath, diffBackupPath }, cancellationToken);
                _wasDeleteStepInvoked = true;
                _progressHandler.ErrorCompletedStep(ActionTypeEnum.FullBackupRestore);
                throw e;
            }
            finally
            {
                // Only the differential path is tested; it and the full path are set together, so
                // testing one covers both.
                if (!string.IsNullOrEmpty(diffBackupPath) && !_wasDeleteStepInvoked )
                {
                    await _restoreProcessSteps.DeleteFilesStep(new List<string> { fullBackupPath, diffBackupPath }, cancellationToken);
                }
            }
        }

        /// <summary>
        /// Returns the last log position reached by the log restore, or null if no log was
        /// restored.
        /// </summary>
        private async Task<decimal?> DoTransactionLogRestore(CoreStructure.MSSqlServerBackup.ServerConnectionInfo serverConnection, DumpDetails fullDumpDetails, DumpDetails diffDumpDetails, List<DumpDetails> transactionLogDumpsDetails, string dbName, long? alternativeBackupRestoreFileId, CancellationToken cancellationToken)
        {
            decimal? lastLsnRestoredLogBackup = null;
            
            var fullBackupPath = "";
            var diffBackupPath = "";

            // Builds just the file name with no folder: a log dump with Id 7 yields "7.trn".
            string Selector(DumpDetails x) => x.Id.ToString() + ".trn";

            try
            {
                var backupFullZipPath = Path.Combine(_downloadFolder, fullDumpDetails.Id.ToString());
                fullBackupPath = backupFullZipPath + ".bak";

                var fullDumpDownloadDataList = new List<DumpDownloadData>
                {
                    fullDumpDetails.ToDumpDownloadData(fullBackupPath, backupFullZipPath)
                };

                await _restoreProcessSteps.DumpDownloadStep(fullDumpDownloadDataList, ActionTypeEnum.FullBackupDownload, cancellationToken);

                if (diffDumpDetails != null)
                {
                    var backupDiffZipPath = Path.Combine(_downloadFolder, diffDumpDetails.Id.ToString());
                    diffBackupPath = backupDiffZipPath + ".bak";

                    var diffDumpDownloadDataList = new List<DumpDownloadData>
                    {
                        diffDumpDetails.ToDumpDownloadData(diffBackupPath, backupDiffZipPath)
                    };

                    await _restoreProcessSteps.DumpDownloadStep(diffDumpDownloadDataList, ActionTypeEnum.DifferentialBackupDownload,  cancellationToken);
                }

                // Logs are sorted by Id before download. Id 7 maps to the download folder plus "7"
                // and the same path with ".trn".
                var transactionLogDumpsDownloadData = transactionLogDumpsDetails.OrderBy(x => x.Id)
                    .Select(transactionLogDumpDetails => new
                    {
                        DumpDetails = transactionLogDumpDetails,
                        backupLogPath = Path.Combine(_downloadFolder, transactionLogDumpDetails.Id.ToString())
                    })
                    .Select(e => e.DumpDetails.ToDumpDownloadData(e.backupLogPath + ".trn", e.backupLogPath)).ToList();

                // Runs even for an empty log list; the check below then throws the download error
                // after the full and differential dumps have been fetched.
                await _restoreProcessSteps.DumpDownloadStep(transactionLogDumpsDownloadData, ActionTypeEnum.TransactionLogBackupDownload, cancellationToken);

                if (transactionLogDumpsDetails.Any())
                {
                    await _restoreProcessSteps.RestoreFullDumpStep(serverConnection, dbName, fullBackupPath, cancellationToken, true);

                    // Restored with true, like the full backup, because log backups follow it.
                    if (diffDumpDetails != null)
                    {
                        await _restoreProcessSteps.RestoreDiffDumpStep(serverConnection, dbName, diffBackupPath, cancellationToken, true);
                    }

                    // Gets the download folder and the unsorted details list, not the download
                    // data; its returned log position becomes this method's result.
                    lastLsnRestoredLogBackup = await _restoreProcessSteps.RestoreLogDumpStep(serverConnection, dbName, _downloadFolder, transactionLogDumpsDetails, cancellationToken);
                }
                else
                {
                    _logger.Error("{message}", "Download error");
                    throw new Exception("Download error!");
                }
            }
            catch (OperationCanceledException)
            {
                _progressHandler.OperationCanceled();
                throw;
            }
            catch (Exception e)
            {
                // Lists the full path, the differential path only if one was downloaded, and one
                // Selector name per log.
                var filesToDelete = new List<string> { fullBackupPath };
                if (!string.IsNullOrEmpty(diffBackupPath)) filesToDelete.Add(diffBackupPath);
                filesToDelete.AddRange(transactionLogDumpsDetails.Select(Selector));
                await _restoreProcessSteps.DeleteFilesStep(filesToDelete, cancellationToken);
                _wasDeleteStepInvoked = true;
                // A TransactionLogRestoreException is not reported as a step error when an
                // alternative restore file id is given. Any other exception, or a missing id,
                // marks FullBackupRestore as errored. The bare throw keeps the original stack
                // trace.
                if (!(e is MSSqlServerBackup.Exceptions.TransactionLogRestoreException) || alternativeBackupRestoreFileId == null)
                    _progressHandler.ErrorCompletedStep(ActionTypeEnum.FullBackupRestore);
                throw;
            }
            finally
            {
                // Builds the same list as the catch block, but deletes only when the catch did not
                // already do so.
                var filesToDelete = new List<string> { fullBackupPath };
                if (!string.IsNullOrEmpty(diffBackupPath)) filesToDelete.Add(diffBackupPath);
                filesToDelete.AddRange(transactionLogDumpsDetails.Select(Selector));
                    
                if (!_wasDeleteStepInvoked)
                    await _restoreProcessSteps.DeleteFilesStep(filesToDelete, cancellationToken);
            }

            // Still null unless the log restore step ran and returned a position.
            return lastLsnRestoredLogBackup;
        }
    }
}
