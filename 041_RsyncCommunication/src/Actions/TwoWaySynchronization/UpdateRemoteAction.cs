/*
 * Brings the server's content of one file into a local path. The current local file is opened as
 * the base, the received data is written into a temporary file, and on success the temporary file
 * replaces the original. A local file whose modification time no longer matches the last transfer
 * stops the action before any request. On failure the temporary file is deleted, and so is a
 * source file that this action created.
 */
using Helpers;
using LorvaRex.RSync;
using NLog;
using RSyncLib.Exceptions;
using RSyncLib;
using RSyncLib.Actions;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using System;
using System.IO;

namespace RsyncCommunication.Actions.TwoWaySynchronization
{
    internal class UpdateRemoteAction : BaseTwoWaySynchronizationRemoteAction
    {
        private readonly string _soureLocalPath;
        private readonly long _fileId;
        private readonly DateTime _lastTransferModificationDate;
        private string _tmpLocalPath;

        public UpdateRemoteAction(ILoggedUserContext context, long fileId, string soureLocalPath, string tmpLocalPath, DateTime lastTransferModificationDate, ILogger logger) : base(context, logger)
        {
            _fileId = fileId;
            _soureLocalPath = soureLocalPath;
            _tmpLocalPath = tmpLocalPath;
            _lastTransferModificationDate = lastTransferModificationDate;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            // Checked before opening, because OpenOrCreate below creates a missing file; the flag
            // tells the cleanup whether that new empty file must be removed.
            var existing = File.Exists(_soureLocalPath) || Directory.Exists(_soureLocalPath);
            try
            {
                using (var s = new FileStream(_soureLocalPath, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    // The dates are compared ignoring milliseconds; any other difference throws
                    // FileModifiedException before anything is sent.
                    if (existing && !Extensions.AreDatesEqualIgnoringMiliseconds(FileModificationDate(_soureLocalPath), _lastTransferModificationDate))
                        throw new FileModifiedException(_soureLocalPath);

                    using (var d = new PositionReportingFileStream(_tmpLocalPath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        stream.SendPackage(new UpdatePackage(_fileId));

                        // The server sends two numbers in order: first the revision, stored in
                        // Revision, then the file size, which scales progress on the temporary
                        // stream.
                        Revision = new NumberValuePackage(stream.ReadPackage()).DataSize;
                        var fileSize = new NumberValuePackage(stream.ReadPackage()).DataSize;
                        HookUpToProgressChange(d, fileSize);
                        var t = new RSyncReceiver();
                        var ar = t.BeginReceive(d, s, stream, null, null);
                        // Blocks this thread until the receive has completed, then ends it.
                        ar.AsyncWaitHandle.WaitOne();
                        t.EndReceive(ar);
                    }
                }
            }
            catch (Exception)
            {
                if (!existing) DeleteFile(_soureLocalPath);
                DeleteTmpFile(_tmpLocalPath);
                throw;
            }
            // Runs only after both streams are closed, so the source can be deleted and the
            // temporary file moved into its place.
            DeleteFile(_soureLocalPath);
            MoveFile(_tmpLocalPath, _soureLocalPath);
        }

        /// <summary>
        /// Cleanup must not hide the original error, so a failure to delete the temporary file is
        /// only logged as a warning.
        /// </summary>
        private void DeleteTmpFile(string path)
        {
            try
            {
                DeleteFile(path);
            }
            catch (Exception e)
            {
                _logger.Warn(e);
            }
        }

        private void DeleteFile(string path)
        {
            var info = new FileInfo(path);
            if (info.Exists)
            {
                // Cleared first because FileInfo.Delete fails on read-only files.
                info.IsReadOnly = false;
                info.Delete();
            }
        }
    }

    [Serializable]
    public class FileModifiedException : Exception
    {
        public string Path { get; private set; }
        public FileModifiedException(string path)
        {
            this.Path = path;
        }
    }
}
