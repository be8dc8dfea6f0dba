/*
 * Checks that files recorded locally under a synchronization root are still present in a backup on
 * the server, and flags the files the server reports missing. The public method marks the root as
 * actively syncing and loads every database entry below it. It deletes entries flagged for restore
 * or lacking a database id, then sends the remaining ids to the backup tasks client in batches of
 * 1000. Each missing id that comes back is matched to its entry in the batch, and that entry's
 * last transfer status gets MissingOnBackupServer applied. Errors are logged and swallowed at each
 * level, so one failed batch or file does not stop the rest.
 */
using BaseStructures;
using Communication.BackupTasks;
using Communication.BackupTasks.Models;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using Helpers.Logging;
using Synchronization.Interfaces.Validators;
using Synchronization.ObserversCommon.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace Synchronization.Services.Validators
{
    /// <summary>
    /// Handles backup verification operations, ensuring synchronization between local files and the remote server.
    /// </summary>
    public class BackupVerificationService : IBackupVerificationService
    {
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly IBackupTasksClient _backupTasksClient;
        private readonly NLog.ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the BackupVerificationService.
        /// </summary>
        public BackupVerificationService(ISynchronizationDatabase synchronizationDatabase, IBackupTasksClient backupTasksClient, NLog.ILogger logger)
        {
            _synchronizationDatabase = synchronizationDatabase;
            _backupTasksClient = backupTasksClient;
            _logger = logger;
        }

        /// <summary>
        /// Orchestrates the backup verification process across synchronization roots.
        /// </summary>
        public async Task VerifyBackupFiles(Guid backupId, ISynchronizationRoot synchronizationRoot)
        {
            try
            {
                _logger.Info("{message}{backupId}{localPath}", "Starting file backup verification", backupId, synchronizationRoot.LocalPath);
                _synchronizationDatabase.UpdateActiveSyncFlag(synchronizationRoot.LocalPath, true);

                var allFiles = _synchronizationDatabase.GetAllFilesBelow(synchronizationRoot.LocalPath).ToList();
                // Filtering runs before batching, so every entry sent later has a database id
                // unless its delete failed.
                RemoveDeletedLocalFiles(allFiles);
                // For example 2,500 files give batches of 1000, 1000 and 500.
                var fileBatches = SplitIntoBatches(allFiles, 1000);

                // Batches are awaited one at a time, never in parallel.
                foreach (var fileBatch in fileBatches)
                {
                    await VerifyBackupFiles(backupId, fileBatch);
                }
            }
            catch (Exception ex)
            {
                // A failure while loading or filtering ends verification for this root; errors
                // inside a batch are caught there and never reach this handler.
                _logger.Error(ex, "{message}", "Error processing synchronization root during backup verification");
            }
        }

        /// <summary>
        /// Verifies file backups in batches and updates statuses based on missing files.
        /// </summary>
        private async Task VerifyBackupFiles(Guid backupId, List<ISynchronizedFile> fileBatch)
        {
            try
            {
                var backupVerificationResponse = await _backupTasksClient.VerifyBackupFiles(
                    backupId,
                    fileBatch.Where(x => x.DatabaseId != null)
                    .Select(x => (long)x.DatabaseId).ToList());


                // A batch whose request or response handling throws is only logged, and its files
                // keep their previous status.
                foreach (long missingFileId in backupVerificationResponse.MissingFileIds)
                {
                    UpdateMissingFileStatus(fileBatch, missingFileId);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "{message}", "Error while verifying backup files for batch");
            }
        }

        /// <summary>
        /// Updates the transfer status of missing files on the client side.
        /// </summary>
        private void UpdateMissingFileStatus(IEnumerable<ISynchronizedFile> fileBatch, long missingFileId)
        {
            try
            {
                // The lookup scans the batch linearly; an id not found in this batch is skipped.
                var file = fileBatch.FirstOrDefault(x => x.DatabaseId == missingFileId);
                if (file == null) return;

                _synchronizationDatabase.UpdateTransferStatus(file.LocalPath, LastTransferStatusFlagOperations.ApplyLTSFlag(file.LastTransferStatus, LastTransferStatus.MissingOnBackupServer), null);
                // The logged status is the value read before the update, because file is not
                // reloaded.
                _logger.Info("{message}{localPath}{lastTransferStatus}{missingFileId}", "Updated transfer status for missing file", file.LocalPath, file.LastTransferStatus, missingFileId);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "{message}{missingFileId}", "Error while updating transfer status for missing file", missingFileId);
            }
        }

        /// <summary>
        /// Deletes from the database and removes from the list the files that are marked for restore or have no database id.
        /// </summary>
        private void RemoveDeletedLocalFiles(List<ISynchronizedFile> files)
        {
            files.RemoveAll(file =>
            {
                // An entry is kept only when it lacks the restore flag and has a database id;
                // every other entry is deleted.
                if (!LastTransferStatusFlagOperations.ContainsLTSFlag(file.LastTransferStatus, LastTransferStatus.RestoreFlag) && file.DatabaseId.HasValue) return false;

                try
                {
                    _synchronizationDatabase.DeleteElement(file.LocalPath);
                    _logger.Info("{message}{localPath}", "Element deleted", file.LocalPath);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "{message}{localPath}", "Error while deleting element", file.LocalPath);
                    // If the delete throws, the entry stays in the list and is still verified.
                    return false;
                }
                return true;
            });
        }

        /// <summary>
        /// Splits a collection of files into smaller batches.
        /// </summary>
        private static List<List<ISynchronizedFile>> SplitIntoBatches(IEnumerable<ISynchronizedFile> files, int batchSize)
        {
            // The index divided by batchSize picks the group: with 1000, indexes 0 to 999 form
            // group 0 and 1000 starts group 1. GroupBy keeps first-seen order, so batches follow
            // the input order.
            return files
                .Select((file, index) => new { file, index })
                .GroupBy(x => x.index / batchSize)
                .Select(group => group.Select(x => x.file).ToList())
                .ToList();
        }
    }
}
