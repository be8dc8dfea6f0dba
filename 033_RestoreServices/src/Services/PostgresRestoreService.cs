/*
 * Restores one PostgreSQL database from a full dump: it downloads the dump through the injected
 * steps object, restores it, removes the downloaded file, then runs the database check and counts
 * a success. Download and restore failures delete the file, report a failed verification step and
 * rethrow, so BaseRestoreService.InitRestore counts the error. Cancellation is reported and
 * rethrown. The _wasDeleteStepInvoked flag keeps the cleanup to one delete per call.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.RestoreState.Enums;
using CoreStructure.RestoreServices.Steps;
using Helpers;
using NLog;
using System;
using Communication.BackupTasks;

namespace RestoreServices.Services
{
    public class PostgresRestoreService : BaseRestoreService, IPostgresRestoreService
    {
        private readonly IPostgresProcessSteps _restoreProcessSteps;
        /// <summary>
        /// Set by the error path so that the finally block does not delete the same file a second
        /// time, and reset at the start of each call.
        /// </summary>
        private bool _wasDeleteStepInvoked;

        public PostgresRestoreService(IRestoreProcessStateHandler restoreProcessStateHandler, ILogger logger, IProgressHandler progressHandler, ILoggedUserContext loggedUserContext, IPostgresProcessSteps restoreProcessSteps, IBackupTasksClient backupTasksClient) : base(restoreProcessStateHandler, logger, progressHandler, loggedUserContext, backupTasksClient)
        {
            _restoreProcessSteps = restoreProcessSteps;
            // Passes the base's progress handler to the steps object, so the service and its steps
            // report to the same handler.
            _restoreProcessSteps.SetProgressHandler(_progressHandler);
        }

        protected override async Task StartRestoreSingleDb(Guid restoreGuid, DatabaseRestoreDefinition restoreRequest, int itemIndex, SingleDbOutput output, CancellationToken cancellationToken)
        {
            // Checked before any progress is reported, so a cancelled run skips the item without
            // downloading anything.
            cancellationToken.ThrowIfCancellationRequested();
            _progressHandler.StartProcess();
            _wasDeleteStepInvoked = false;

            // Example: with dump Id 42, the zip path is <download folder>/42 and the restore path
            // is <download folder>/42.bak, or <download folder>/42Dir for the Directory format.
            var fullZipPath = Path.Combine(_downloadFolder, restoreRequest.FullDumpDetails.Id.ToString());
            var backupPath = fullZipPath + ".bak";
            if (restoreRequest.PostgresConfig.Format == PostgresBackupFormat.Directory)
            {
                backupPath = fullZipPath + "Dir";
            }

            try
            {
                try
                {
                    var dumpDownloadData = new List<DumpDownloadData>()
                    {
                        new DumpDownloadData()
                        {
                            IdDump = restoreRequest.FullDumpDetails.Id,
                            Encrypted = restoreRequest.FullDumpDetails.Encrypted,
                            BackupPath = backupPath,
                            BackupZipPath = fullZipPath,
                        }
                    };
                    // A single-element list, because only the full dump is downloaded for
                    // PostgreSQL.
                    await _restoreProcessSteps.DumpDownloadStep(dumpDownloadData, ActionTypeEnum.FullBackupDownload, cancellationToken);

                    if (!string.IsNullOrEmpty(backupPath))
                    {
                        await _restoreProcessSteps.RestoreFullDumpStep(restoreRequest.PostgresServerConnectionInfo, restoreRequest.PostgresConfig, restoreRequest.DbName, backupPath, cancellationToken);
                    }
                    else
                    {
                        _logger.Error("{message}", "Download error");
                        throw new Exception("Download error!");
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is reported and then rethrown, so the check step and the
                    // success count are skipped.
                    _progressHandler.OperationCanceled();
                    throw;
                }
                catch (Exception ex)
                {
                    await _restoreProcessSteps.DeleteFilesStep(new List<string>() { backupPath }, cancellationToken);
                    _wasDeleteStepInvoked = true;
                    // The failure is reported against the verification step, whichever step
                    // actually failed.
                    _progressHandler.ErrorCompletedStep(ActionTypeEnum.DatabaseVerification);
                    throw ex;
                }
            }
            finally
            {
                // Covers success and cancellation, the two cases where the catch block did not
                // delete the file.
                if (!string.IsNullOrEmpty(backupPath) && !_wasDeleteStepInvoked)
                {
                    await _restoreProcessSteps.DeleteFilesStep(new List<string>() { backupPath }, cancellationToken);
                }
            }

            // Reached only after a successful download and restore. Outcome is overwritten for
            // each item, so after a multi-item run it holds the last value set.
            output.Outcome = _restoreProcessSteps.CheckDbStep(restoreRequest);
            output.SuccessfulRestored++;
        }
    }
}
