/*
 * Restores a list of SQL Server databases one at a time. For each one it downloads the backup file
 * from the API into a local dump folder, restores it through the SMO wrapper, runs a database
 * check and deletes the downloaded files. Progress goes out through the shared IProgressHandler.
 * Its DbName and RestoreGuid are set before each database, and its handlers are attached to and
 * detached from the downloader and wrapper events around each phase. A history activity with its
 * end status is sent after each database, and a summary activity with success, error and cancel
 * counts is sent once the loop ends or throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Activities;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FileDownloader;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.Enums;
using Helpers;
using MSSqlServerBackup;
using NLog;
using RestoreServices.Enums;

namespace RestoreServices
{
    public class MSSqlServerRestoreService : IMSSqlServerRestoreService
    {
        /// <summary>
        /// Dependencies are stored as given, and the download folder is built once here: a profile
        /// path P gives P/Downloads/Dumps.
        /// </summary>
        public MSSqlServerRestoreService(IFileDownloader fileDownloader, ISmoWrapper smoWrapper,
            IFilesManager filesManager, ILogger logger, IProgressHandler progressHandler,
            IActivitySender<RestoreHistoryActivity> sender, IActivitySender<SummaryRestoreHistoryActivity> senderSummary,
            ILoggedUserContext loggedUserContext)
        {
            _fileDownloader = fileDownloader;
            _smoWrapper = smoWrapper;
            _filesManager = filesManager;
            _logger = logger;
            _progressHandler = progressHandler;
            _sender = sender;
            _senderSummary = senderSummary;
            // Relative base that a dump id is appended to, so id 42 is fetched from
            // "/api/file/42".
            _url = "/api/file/";
            _downloadFolder = Path.Combine(loggedUserContext.ProfileDirPath, "Downloads", "Dumps");
        }

        /// <summary>
        /// Runs every request in order. Exceptions thrown while one database is processed are
        /// caught inside the loop, so the remaining requests still run.
        /// </summary>
        public async Task InitRestore(List<PerformMsSqlRestoreRequest> restoreRequestList, Guid restoreGuid, CancellationToken cancellationToken)
        {
            // Holds the outcome of the database being processed. Every path through the inner try
            // resets it, either in the CheckDb branch or in a catch, and the history activity
            // records this value.
            RestoreEndStatus endStatus = RestoreEndStatus.Success;
            _progressHandler.RestoreGuid = restoreGuid;

            int succesfullResotored = 0;
            int endWithError = 0;
            int cancelled = 0;

            _progressHandler.SuccessfulCompletedStep(StepEnum.Start);
            var startTime = DateTime.Now;
            try
            {
                foreach (var restoreRequest in restoreRequestList)
                {
                    _progressHandler.DbName = restoreRequest.DbName;
                    // Attached once per database. DoFullRestore detaches it in its finally, and
                    // DoDifferentialRestore exchanges it for the diff handler once the full
                    // restore completes.
                    _smoWrapper.PercentComplete += _progressHandler.RestoreFullProgressChanged;
                    try
                    {
                        // Full needs only IdDumpFull, and every other backup type takes the
                        // differential path, which needs both ids. If a required id is null the
                        // restore is skipped, but CheckDb below still runs and counts the
                        // database.
                        switch (restoreRequest.BackupType)
                        {
                            case DBBackupType.Full:
                            {
                                if (restoreRequest.IdDumpFull != null)
                                {
                                    _logger.Info("{message} {dbName}", "Full restore MsSql Db process started",
                                        restoreRequest.DbName);
                                    await DoFullRestore(restoreRequest.ServerConnectionInfo, restoreRequest.IdDumpFull.Value,
                                        restoreRequest.DbName, cancellationToken);
                                }

                                break;
                            }
                            default:
                            {
                                if (restoreRequest.IdDumpFull != null && restoreRequest.IdDumpDiff != null)
                                {
                                    _logger.Info("{message} {dbName}", "Differential restore MsSql Db process started",
                                        restoreRequest.DbName);
                                    await DoDifferentialRestore(restoreRequest.ServerConnectionInfo, restoreRequest.IdDumpFull.Value,
                                        restoreRequest.IdDumpDiff.Value, restoreRequest.DbName, cancellationToken);
                                }

                                break;
                            }
                        }

                        // The check runs after the helper returns, even when the helper caught a
                        // cancellation itself, so a cancelled database is still checked before the
                        // throw below.
                        _progressHandler.NewStep(StepEnum.CheckDb);
                        if (!_smoWrapper.CheckDb(restoreRequest.ServerConnectionInfo, restoreRequest.DbName))
                        {
                            _progressHandler.Error(StepEnum.CheckDb);
                            endStatus = RestoreEndStatus.Error;
                        }
                        else
                        {
                            _progressHandler.SuccessfulCompletedStep(StepEnum.CheckDb);
                            endStatus = RestoreEndStatus.Success;
                        }

                        // Throwing here before counting moves this database into the cancelled
                        // branch only.
                        cancellationToken.ThrowIfCancellationRequested();
                        // Counts the database by what CheckDb returned.
                        if (endStatus == RestoreEndStatus.Error)
                            endWithError++;
                        else
                            succesfullResotored++;
                    }
                    catch (OperationCanceledException ex)
                    {
                        endStatus = RestoreEndStatus.Cancelled;
                        cancelled++;
                    }
                    catch (Exception e)
                    {
                        endStatus = RestoreEndStatus.Error;
                        endWithError++;
                    }
                    finally
                    {
                        // Sent after every database whatever the outcome, with endStatus as the
                        // branch that ran left it.
                        await _sender.SendToBackendOrStoreLocallyForFutureSend(new List<RestoreHistoryActivity>
                        {
                            new RestoreHistoryActivity(restoreGuid, DateTime.Now, restoreRequest.DbName,
                                restoreRequest.ServerConnectionInfo.SelectedServer, restoreRequest.BackupType, endStatus)
                        }, cancellationToken);
                    }
                }
            }
            finally
            {
                // An error anywhere wins; otherwise any cancellation gives Cancelled; otherwise
                // the result is Success. Counts of 2 success, 0 error and 1 cancelled give
                // Cancelled; 1, 1 and 1 give Error; an empty request list gives Success with all
                // counts zero.
                RestoreEndStatus restoreEndStatus = RestoreEndStatus.Success;
                if (cancelled > 0 && endWithError == 0)
                    restoreEndStatus = RestoreEndStatus.Cancelled;
                else if (endWithError > 0)
                    restoreEndStatus = RestoreEndStatus.Error;
                
                // End is reported as completed even when the run ended with errors or was
                // cancelled.
                _progressHandler.SuccessfulCompletedStep(StepEnum.End);
                await _senderSummary.SendToBackendOrStoreLocallyForFutureSend(new List<SummaryRestoreHistoryActivity>
                {
                    new SummaryRestoreHistoryActivity(restoreGuid, startTime, DateTime.Now, succesfullResotored,
                        endWithError, cancelled, restoreEndStatus)
                }, cancellationToken);
            }
        }

        /// <summary>
        /// Downloads one full backup as "{id}.bak" and restores it. A cancellation is caught and
        /// reported here and not rethrown, so the caller sees a normal return and notices it
        /// through its own token check. Any other exception reaches the caller's error branch.
        /// </summary>
        private async Task DoFullRestore(ServerConnectionInfo serverConnection, int idDumpFull, string dbName,
            CancellationToken cancellationToken)
        {
            // Starts as the intended target path, so the finally still tries to delete it when
            // cancellation hits before the download.
            string backupPath = Path.Combine(_downloadFolder, $"{idDumpFull.ToString()}.bak");
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                _fileDownloader.ProgressComplete += _progressHandler.DownloadFullProgressChanged;
                _fileDownloader.Url = _url + idDumpFull;
                _progressHandler.NewStep(StepEnum.FullBackupFileDownload);
                // The path the downloader returns replaces the target; a null or empty result is
                // treated below as a failed download.
                backupPath = await _fileDownloader.GetFileAsync(idDumpFull, cancellationToken, backupPath);
                cancellationToken.ThrowIfCancellationRequested();
                if (!string.IsNullOrEmpty(backupPath))
                {
                    _progressHandler.SuccessfulCompletedStep(StepEnum.FullBackupFileDownload);
                    _progressHandler.NewStep(StepEnum.FullBackupFileRestore);
                    await _smoWrapper.RestoreFullBackup(serverConnection, backupPath, dbName, false, true,
                        cancellationToken);
                    _progressHandler.SuccessfulCompletedStep(StepEnum.FullBackupFileRestore);
                }
                else
                {
                    _logger.Error("{message}", "Download error");
                    // Thrown as a plain Exception so InitRestore counts the database as an error.
                    // backupPath is empty at this point, so the finally deletes nothing.
                    throw new Exception("Download error!");
                }
            }
            catch (OperationCanceledException)
            {
                _progressHandler.OperationCanceled();
            }
            finally
            {
                if (!string.IsNullOrEmpty(backupPath))
                {
                    _progressHandler.NewStep(StepEnum.ClearnRestoreDir);
                    await _filesManager.DeleteFiles(new List<string> {backupPath}, cancellationToken);
                    _progressHandler.SuccessfulCompletedStep(StepEnum.ClearnRestoreDir);
                }

                // Detached on every outcome, because InitRestore attaches the restore handler
                // again for the next database.
                _smoWrapper.PercentComplete -= _progressHandler.RestoreFullProgressChanged;
                _fileDownloader.ProgressComplete -= _progressHandler.DownloadFullProgressChanged;
            }
        }

        /// <summary>
        /// Downloads the full backup and then the differential one, restores the full backup and
        /// applies the differential on top of it. Progress handlers are swapped between phases so
        /// each event is reported under its own step. Cancellation is caught and reported here, as
        /// in DoFullRestore, and other exceptions propagate.
        /// </summary>
        private async Task DoDifferentialRestore(ServerConnectionInfo serverConnection, int idDumpFull, int idDumpDiff,
            string dbName, CancellationToken cancellationToken)
        {
            // Initial local targets in the dump folder; the paths returned by the downloader
            // replace them.
            string diffBackupPath = Path.Combine(_downloadFolder, $"{idDumpFull.ToString()}.bak");
            string fullBackupPath = Path.Combine(_downloadFolder, $"{idDumpDiff.ToString()}.bak");
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                // The full-download handler is attached only for the first download and then
                // exchanged for the diff one, so percent events land on the matching step.
                _fileDownloader.ProgressComplete += _progressHandler.DownloadFullProgressChanged;
                _progressHandler.NewStep(StepEnum.FullBackupFileDownload);
                _fileDownloader.Url = _url + idDumpFull;
                fullBackupPath = await _fileDownloader.GetFileAsync(idDumpFull, cancellationToken, fullBackupPath);
                _progressHandler.SuccessfulCompletedStep(StepEnum.FullBackupFileDownload);
                _fileDownloader.ProgressComplete -= _progressHandler.DownloadFullProgressChanged;

                _fileDownloader.ProgressComplete += _progressHandler.DownloadDiffProgressChanged;
                cancellationToken.ThrowIfCancellationRequested();
                _progressHandler.NewStep(StepEnum.DiffBackupFileDownload);
                _fileDownloader.Url = _url + idDumpDiff;
                diffBackupPath = await _fileDownloader.GetFileAsync(idDumpDiff, cancellationToken, diffBackupPath);
                _progressHandler.SuccessfulCompletedStep(StepEnum.DiffBackupFileDownload);
                // Both downloads must yield a path. If either is empty, the download error below
                // is raised after both downloads have run.
                if (!string.IsNullOrEmpty(diffBackupPath) && !string.IsNullOrEmpty(fullBackupPath))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    _progressHandler.NewStep(StepEnum.FullBackupFileRestore);
                    await _smoWrapper.RestoreFullBackup(serverConnection, fullBackupPath, dbName, true, true,
                        cancellationToken);
                    _progressHandler.SuccessfulCompletedStep(StepEnum.FullBackupFileRestore);

                    // After the full restore finishes, further percent events from the wrapper
                    // belong to the differential restore, so the handler attached in InitRestore
                    // is exchanged for the diff one.
                    _smoWrapper.PercentComplete -= _progressHandler.RestoreFullProgressChanged;
                    _smoWrapper.PercentComplete += _progressHandler.RestoreDiffProgressChanged;

                    cancellationToken.ThrowIfCancellationRequested();
                    _progressHandler.NewStep(StepEnum.DiffBackupFileRestore);
                    await _smoWrapper.RestoreDifferentialBackup(serverConnection, diffBackupPath, dbName,
                        cancellationToken);
                    _progressHandler.SuccessfulCompletedStep(StepEnum.DiffBackupFileRestore);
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
            }
            finally
            {
                // Both files are deleted in one call, guarded only by the differential path being
                // non-empty.
                if (!string.IsNullOrEmpty(diffBackupPath))
                {
                    _progressHandler.NewStep(StepEnum.ClearnRestoreDir);
                    await _filesManager.DeleteFiles(new List<string> {fullBackupPath, diffBackupPath}, cancellationToken);
                    _progressHandler.SuccessfulCompletedStep(StepEnum.ClearnRestoreDir);
                }

                // Detaches the diff handlers. On the normal path the full-restore and
                // full-download handlers were already detached earlier.
                _smoWrapper.PercentComplete -= _progressHandler.RestoreDiffProgressChanged;
                _fileDownloader.ProgressComplete -= _progressHandler.DownloadDiffProgressChanged;
            }
        }

        private readonly IFileDownloader _fileDownloader;
        private readonly ISmoWrapper _smoWrapper;
        private readonly IFilesManager _filesManager;
        private readonly ILogger _logger;
        /// <summary>
        /// Shared by every run and database. Its DbName and RestoreGuid are overwritten as
        /// processing moves on, so each notice reflects the latest values set.
        /// </summary>
        private readonly IProgressHandler _progressHandler;
        private readonly IActivitySender<RestoreHistoryActivity> _sender;
        private readonly IActivitySender<SummaryRestoreHistoryActivity> _senderSummary;
        private readonly string _url;
        private readonly string _downloadFolder;
    }
}
