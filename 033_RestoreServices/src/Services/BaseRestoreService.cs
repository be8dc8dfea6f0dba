/*
 * Runs a restore job over a list of database definitions, handing each database to a derived
 * class's StartRestoreSingleDb and collecting counts and an outcome in one shared SingleDbOutput.
 * Before each item it reads the process state for the restore GUID to find the item's index and
 * restore point, and loads these into the shared progress handler. A failed transaction-log
 * restore that has an alternative backup is retried after a replacement restore point is fetched;
 * other failures move on to the next item. The progress handler is completed and disposed when the
 * run ends, whether it returned or threw.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.RestoreState.Enums;
using Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using CoreStructure.RestoreServices.RestoreState.Models;
using MSSqlServerBackup.Exceptions;
using NLog;
using Communication.BackupTasks;
using System.Threading.Tasks;
using System.Threading;
using System.IO;

namespace RestoreServices.Services
{
    public abstract class BaseRestoreService
    {
        protected readonly IRestoreProcessStateHandler _restoreProcessStateHandler;
        protected readonly ILogger _logger;
        protected readonly IBackupTasksClient _backupTasksClient;
        protected readonly IProgressHandler _progressHandler;
        protected readonly string _downloadFolder;

        /// <summary>
        /// Implementations add to output's counters and may set its Outcome. An
        /// OperationCanceledException they throw is counted as a cancellation, a
        /// TransactionLogRestoreException may trigger a retry, and any other exception ends that
        /// item.
        /// </summary>
        protected abstract Task StartRestoreSingleDb(Guid restoreGuid, DatabaseRestoreDefinition restoreRequest, int itemIndex, SingleDbOutput output, CancellationToken cancellationToken);

        protected BaseRestoreService(IRestoreProcessStateHandler restoreProcessStateHandler, ILogger logger, IProgressHandler progressHandler, ILoggedUserContext loggedUserContext, IBackupTasksClient backupTasksClient)
        {
            _restoreProcessStateHandler = restoreProcessStateHandler;
            _logger = logger;
            _progressHandler = progressHandler;
            _backupTasksClient = backupTasksClient;
            // Dumps go to <profile>/Downloads/Dumps, and the folder is created here, before any
            // restore runs.
            _downloadFolder = Path.Combine(loggedUserContext.ProfileDirPath, "Downloads", "Dumps");
            CheckOrCreateDownloadFolder(_downloadFolder);
        }

        /// <summary>
        /// This method initialize restore process
        /// </summary>
        public async Task<SingleDbOutput> InitRestore(List<DatabaseRestoreDefinition> restoreRequestList, Guid restoreGuid, CancellationToken cancellationToken)
        {
            _progressHandler.RestoreGuid = restoreGuid;

            var output = new SingleDbOutput();
            var startTime = DateTime.Now;
            try
            {
                foreach (var restoreRequest in restoreRequestList)
                {
                    MainProcessState processState = _restoreProcessStateHandler.GetProcess(restoreGuid);
                    _progressHandler.DbName = restoreRequest.DbName;
                    // An item with a nonzero Id is matched by Id, and one with Id 0 by database
                    // name. First throws if nothing matches, and that exception leaves InitRestore
                    // after the finally block has run.
                    int itemIndex = processState.Items.First(x => x.Id != 0 ? x.Id == restoreRequest.Id : x.Name == restoreRequest.DbName).Index;
                    _progressHandler.ItemId = restoreRequest.Id;
                    _progressHandler.RestorePointId = (long)processState.RestorePointId;
                    _progressHandler.ItemMax = restoreRequestList.Count;
                    var continueRestoring = true;
                    // Loops only to retry the same request after its alternative backup has been
                    // fetched; success, cancellation and ordinary errors all leave the loop.
                    while (continueRestoring)
                    {
                        try
                        {
                            await StartRestoreSingleDb(restoreGuid, restoreRequest, itemIndex, output, cancellationToken);
                            continueRestoring = false;
                        }
                        catch (OperationCanceledException)
                        {
                            // Cancellation does not stop the foreach. Later requests still start,
                            // and an implementation that checks the token first, as the Postgres
                            // one does, adds one to Cancelled for each of them.
                            output.Outcome = RestoreOutcome.Cancel;
                            output.Cancelled++;
                            continueRestoring = false;
                        }
                        catch (Exception ex)
                        {
                            _logger.Error(ex, "{message}{alternative}{restorePointId}{taskId}{fullId}{diffId}{logIds}", "Error while restoring single db", restoreRequest.AlternativeBackupRestoreFileId, restoreRequest.RestorePointId, restoreRequest.TaskId, restoreRequest.FullDumpDetails?.Id, restoreRequest.DifferentialDumpDetails?.Id, restoreRequest.TransactionLogDumpsDetails?.Select(x => x.Id).ToArray());

                            // Counted on every failed attempt, so a request that fails once and
                            // then succeeds through the alternative backup adds to EndWithError as
                            // well as to whatever the implementation counts on success.
                            output.EndWithError++;
                            // Retries only when the request has an alternative file, is a
                            // transaction-log restore and failed with
                            // TransactionLogRestoreException. The fetched restore point replaces
                            // the log and differential dump lists before the loop repeats. If it
                            // carries no further alternative file id, a second failure breaks out
                            // instead of retrying.
                            if (restoreRequest.AlternativeBackupRestoreFileId != null && restoreRequest.BackupType == DBBackupType.TransactionLog && ex is TransactionLogRestoreException)
                            {
                                var dbDatabaseRestorePoint = await _backupTasksClient.GetRestoreViaAlternativeBackup(restoreRequest.TaskId, restoreRequest.RestorePointId, (long)restoreRequest.AlternativeBackupRestoreFileId, cancellationToken);
                                restoreRequest.AlternativeBackupRestoreFileId = dbDatabaseRestorePoint.AlternativeBackupRestoreFileId;
                                restoreRequest.TransactionLogDumpsDetails = dbDatabaseRestorePoint.TransactionLogBackupFiles?.Select(x => x.ToDumpDetails()).ToList();
                                restoreRequest.DifferentialDumpDetails = dbDatabaseRestorePoint.DifferentialBackupFile?.ToDumpDetails();
                            }
                            else
                            {
                                // break leaves only the while loop, so the foreach continues with
                                // the next request.
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs even when an exception escapes, so the progress handler is completed and
                // then disposed once per InitRestore call.
                _progressHandler.CompleteProcess();

                _progressHandler.Dispose();
            }

            return output;
        }

        protected void CheckOrCreateDownloadFolder(string _downloadFolder)
        {
            if (!Directory.Exists(_downloadFolder))
            {
                Directory.CreateDirectory(_downloadFolder);
            }
        }
    }
}
