/*
 * Shared restore steps for DBMS-specific step classes: downloading and unpacking dump archives,
 * deleting files, and mapping failures to issue reasons that are reported through a progress
 * handler. The handler is stored by SetProgressHandler and used by every step, so it must be set
 * before any step runs. Subclasses supply CheckDbStep. DumpDownloadStep connects the downloader's
 * progress event to the handler callback for the given action type. It then downloads, extracts
 * and cleans up each dump in order, and disconnects the callback in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.Communication;
using CoreStructure.FileDownloader;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.RestoreState.Enums;
using MiddleLayer.Crypt.Exceptions;
using NLog;

namespace RestoreServices.Steps
{
    public abstract class RestoreProcessStepsBase
    {
        private readonly IFileDownloader _fileDownloader;
        
        private readonly IFilesManager _filesManager;

        protected readonly ILogger _logger ;

        /// <summary>
        /// Set from outside, not through the constructor. CheckProgressHandler turns a missing
        /// handler into ProgressHandlerNotSetException.
        /// </summary>
        protected IProgressHandler progressHandler;

        protected RestoreProcessStepsBase(IFileDownloader fileDownloader, IFilesManager filesManager, ILogger logger)
        {
            _fileDownloader = fileDownloader;
            _filesManager = filesManager;
            _logger = logger;
        }


        /// <summary>
        /// Replaces the handler for every later step on this instance, so it must be called before
        /// the first step of a run.
        /// </summary>
        public void SetProgressHandler(IProgressHandler progressHandler)
        {
            this.progressHandler = progressHandler;
        }

        /// <summary>
        /// The step is marked successful only if the deletion returns normally; an exception leaves
        /// it without a completion mark.
        /// </summary>
        public async Task DeleteFilesStep(List<string> backupPaths, CancellationToken cancellationToken)
        {
            CheckProgressHandler();
            progressHandler.NewStep(ActionTypeEnum.FileDeletion);
            await _filesManager.DeleteFiles(backupPaths, cancellationToken);
            progressHandler.SuccessfulCompletedStep(ActionTypeEnum.FileDeletion);
        }

        protected void CheckProgressHandler()
        {
            if (progressHandler == null)
            {
                throw new ProgressHandlerNotSetException();
            }
        }

        public abstract RestoreOutcome CheckDbStep(DatabaseRestoreDefinition restoreRequest);

        /// <summary>
        /// An unsupported action type throws here, before any event is connected or any file is
        /// touched.
        /// </summary>
        public async Task DumpDownloadStep(List<DumpDownloadData> dumpDownloadDataList, ActionTypeEnum backupActionTypeEnum, CancellationToken cancellationToken)
        {
            switch (backupActionTypeEnum)
            {
                case ActionTypeEnum.FullBackupDownload:
                    _fileDownloader.ProgressComplete += progressHandler.DownloadFullProgressChanged;
                    break;

                case ActionTypeEnum.DifferentialBackupDownload:
                    _fileDownloader.ProgressComplete += progressHandler.DownloadDiffProgressChanged;
                    break;

                case ActionTypeEnum.TransactionLogBackupDownload:
                    _fileDownloader.ProgressComplete += progressHandler.DownloadLogProgressChanged;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(backupActionTypeEnum), backupActionTypeEnum, null);
            }

            try
            {
                foreach (var dumpDownloadData in dumpDownloadDataList)
                {
                    progressHandler.NewStep(backupActionTypeEnum, dumpDownloadData.IdDump);
                    // The path returned by the downloader is written back to BackupZipPath, so
                    // extraction and zip deletion use the file that was actually downloaded.
                    dumpDownloadData.BackupZipPath = await _fileDownloader.GetFileAsync(dumpDownloadData.IdDump, cancellationToken, dumpDownloadData.BackupZipPath, dumpDownloadData.Encrypted);
                    
                    await ExtractToFile(dumpDownloadData.BackupZipPath, dumpDownloadData.BackupPath, cancellationToken);

                    // Only full dumps record their uncompressed size, which is passed to the
                    // FullBackupRestore step for its progress.
                    if (backupActionTypeEnum == ActionTypeEnum.FullBackupDownload)
                    {
                        long fullFileLength = new FileInfo(dumpDownloadData.BackupPath).Length;
                        progressHandler.SetUncompressedDumpSize(ActionTypeEnum.FullBackupRestore, fullFileLength);
                    }

                    progressHandler.SuccessfulCompletedStep(backupActionTypeEnum, dumpDownloadData.IdDump);
                }
            }
            catch (Exception ex)
            {
                // On any failure, the download step is marked with a reason taken from the
                // exception. The restore step that needs this download is also marked failed, and
                // then the exception is rethrown.
                _logger.Error("{message} {ex}", "Download Step Error", ex.Message);
                progressHandler.ErrorCompletedStep(backupActionTypeEnum, DecideIssueReasonForException(ex));
                

                switch(backupActionTypeEnum)
                {
                    case ActionTypeEnum.FullBackupDownload:
                        progressHandler.ErrorCompletedStep(ActionTypeEnum.FullBackupRestore);
                        break;
                    case ActionTypeEnum.DifferentialBackupDownload:
                        progressHandler.ErrorCompletedStep(ActionTypeEnum.DifferentialBackupRestore);
                        break;
                    case ActionTypeEnum.TransactionLogBackupDownload:
                        progressHandler.ErrorCompletedStep(ActionTypeEnum.TransactionLogBackupRestore);
                        break;
                    default:
                        // This default cannot be reached, because unsupported action types already
                        // throw before the try block.
                        throw new ArgumentOutOfRangeException(nameof(backupActionTypeEnum), backupActionTypeEnum, null);
                }

                throw;
            }
            finally
            {
                // The callback is disconnected even on failure, so the downloader does not keep
                // calling this handler during later downloads or runs.
                switch (backupActionTypeEnum)
                {
                    case ActionTypeEnum.FullBackupDownload:
                        _fileDownloader.ProgressComplete -= progressHandler.DownloadFullProgressChanged;
                        break;

                    case ActionTypeEnum.DifferentialBackupDownload:
                        _fileDownloader.ProgressComplete -= progressHandler.DownloadDiffProgressChanged;
                        break;

                    case ActionTypeEnum.TransactionLogBackupDownload:
                        _fileDownloader.ProgressComplete -= progressHandler.DownloadLogProgressChanged;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(backupActionTypeEnum), backupActionTypeEnum, null);
                }
            }
        }

        /// <summary>
        /// An existing destination file is deleted first, because ZipArchiveEntry.ExtractToFile
        /// without the overwrite flag throws if the file exists. Only the first entry in the
        /// archive is extracted. The zip is deleted only after extraction succeeds.
        /// </summary>
        protected async Task ExtractToFile(string zipPath, string destinationFilePath, CancellationToken cancellationToken)
        {
            if (File.Exists(destinationFilePath))
            {
                await _filesManager.DeleteFiles(new List<string> {destinationFilePath}, cancellationToken);
            }
            
            using (ZipArchive archive = ZipFile.OpenRead(zipPath))
            {
                archive.Entries.FirstOrDefault().ExtractToFile(destinationFilePath);
            }

            await _filesManager.DeleteFiles(new List<string> {zipPath}, cancellationToken);
        }
        
        /// <summary>
        /// The type checks look only at the inner exception, in this order; the disk space check
        /// looks at both the outer and the inner exception. Anything else is UnknownProblem.
        /// </summary>
        private IssueReason DecideIssueReasonForException(Exception ex)
        {
            if (ex.InnerException is UnauthorizedAccessException)
            {
                return IssueReason.FileAccessError;
            }
            if (ex.InnerException is BackendCommunicationException)
            {
                return IssueReason.CommunicationWithServicesProblem;
            }
            if (ex.InnerException is EncryptionKeyNotFound)
            {
                return IssueReason.NoEncryptionKey;
            }
            if (IsDiscOutOfSpaceError(ex) || IsDiscOutOfSpaceError(ex.InnerException))
            {
                return IssueReason.DiscOutOfSpace;
            }

            return IssueReason.UnknownProblem;
        }

        private static bool IsDiscOutOfSpaceError(Exception ex)
        {
            // True only for an IOException with this exact HResult. A null argument gives false,
            // because the type test fails before HResult is read.
            return ex is IOException && ex?.HResult == -2147024784;
        }
    }
    
    /// <summary>
    /// Thrown by CheckProgressHandler when a step runs before SetProgressHandler.
    /// </summary>
    public class ProgressHandlerNotSetException : Exception
    {

    }
}
