/*
 * Uploads a locally changed file to the server as a commit against a known revision.
 * ProceedRequestInternal sends a CommitPackageV2 with the file's current size, revision,
 * UTC-labelled modification date and MD5, then branches on the reply. A success reply streams the
 * file through RSyncSender. A conflict reply streams it while also writing a local copy under a
 * server-chosen name, raising Conflicted before and ConflictResolved after. A size reply ends with
 * no data sent. Every branch must leave a CommitFinalPackage as the next package, which yields the
 * parent folder's previous and new revisions.
 */
using LorvaRex.RSync;
using GarraNia.Paths;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using Helpers;
using RSyncLib;
using RSyncLib.Actions;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using NLog;

namespace RsyncCommunication.Actions.TwoWaySynchronization
{
    [SuppressMessage("ReSharper", "StringLiteralTypo")]
    [SuppressMessage("ReSharper", "CommentTypo")]
    internal class CommitRemoteAction : BaseTwoWaySynchronizationRemoteAction, ICommitAction
    {
        public long Id => _fileId;
        public long ParentRevision { get; private set; }
        public long PreviousParentRevision { get; private set; }
        public IBardLocalPath NewPath { get; private set; }
        public IBardLocalPath TmpPath { get; private set; }

        public event EventHandler Conflicted;
        public event EventHandler ConflictResolved;

        public string SentHashSum { get; private set; }
        /// <summary>
        /// The getter returns null; commits carry no encryption nonce.
        /// </summary>
        public byte[] SentNonce { get { return null; } }

        #region Fields
        readonly IBardLocalPath _sourceLocalPath;
        readonly long _fileId;
        readonly long _revision;
        readonly DateTime _lastLocalModificationDate;
        readonly byte[] _md5;
        #endregion
        #region Constructors

        public CommitRemoteAction(ILoggedUserContext context, long fileId, IBardLocalPath sourceLocalPath, long revision, DateTime lastLocalModificationDate, byte[] md5, ILogger logger) :
            base(context, logger)
        {
            _fileId = fileId;
            _sourceLocalPath = sourceLocalPath;
            _revision = revision;
            _lastLocalModificationDate = lastLocalModificationDate;
            _md5 = md5;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream rsyncStream)
        {
            // UtcDate only relabels the Kind, so the ticks sent are the local wall-clock time.
            var lastLocalModificationDate = UtcDate(_lastLocalModificationDate);

            // The length is read from disk when the request runs, not when the action is built.
            rsyncStream.SendPackage(new CommitPackageV2(_fileId, new FileInfo(_sourceLocalPath.FullPath).Length,
                _revision, lastLocalModificationDate, _md5));

            var response = rsyncStream.ReadPackage();
            switch (response.PackageType)
            {
                case (int) PackageTypes.OperationSuccessfulPackage:
                    ProcessNormal(rsyncStream);
                    break;
                case (int) PackageTypes.ConflictedPackage:
                    ProcessConflicted(rsyncStream, new RevisionsConflictedPackage(response));
                    break;
                case (int) PackageTypes.DataSizePackage:
                    // No file data is sent in this branch; Revision comes from the reply and
                    // SentHashSum from the MD5 given to the constructor.
                    Revision = new NumberValuePackage(response).DataSize;
                    SentHashSum = MathUtils.ConvertHashTable(_md5);
                    break;
                default:
                    // Any other reply is parsed as a NumberValuePackage and nothing is sent.
                    new NumberValuePackage(response);
                    break;
            }

            // Read after every branch, so each branch must consume exactly its own replies first
            // or this parse sees the wrong package.
            var packageFinal = new CommitFinalPackage(rsyncStream.ReadPackage());
            PreviousParentRevision = packageFinal.PrevRev; //zwraca poprzednia rewizje foldera nadrzednego
            ParentRevision = packageFinal.Rev; //zwraca aktualna rewizje foldera nadrzednego (po przeslaniu pliku)
        }

        private void ProcessNormal(PackageOrientedStream rsyncStream)
        {
            using (var stream = new PositionReportingFileStream(_sourceLocalPath.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                Send(rsyncStream, stream);
            }
            
            // The server reports the new file revision only after the whole transfer.
            Revision = new NumberValuePackage(rsyncStream.ReadPackage()).DataSize;
        }

        private void ProcessConflicted(PackageOrientedStream rsyncStream, RevisionsConflictedPackage conflicted)
        {
            // Now write uploaded file. On conflict write it to a temporary file while uploading.
            var parentPath = _sourceLocalPath.GetParent();
            // NewName comes from the server, so both derived paths are checked before anything is
            // written.
            NewPath = parentPath.Combine(conflicted.NewName);
            TmpPath = parentPath.Combine(conflicted.NewName + IBardLocalPath.TemporaryFileExtension);
            // Rejects a server name that would resolve outside the source's folder, e.g. one
            // containing a directory separator, before the Conflicted event or any write.
            EnsureDirectlyInFolder(parentPath, NewPath);
            EnsureDirectlyInFolder(parentPath, TmpPath);

            //Informng a client about conflict
            Raise(Conflicted);

            // The temporary file is created or truncated with no sharing, and the source stream is
            // given it as its copy target while the upload reads the source.
            using (var localFileStream = new FileStream(TmpPath.FullPath, FileMode.Create, FileAccess.Write, FileShare.None))
            using (var sourceStream = new SimultaneouslyCopyingFileStream(_sourceLocalPath.FullPath, FileMode.Open, FileAccess.Read, localFileStream))
            {
                Send(rsyncStream, sourceStream);
            }

            Revision = new NumberValuePackage(rsyncStream.ReadPackage()).DataSize;

            // The temporary file is moved to NewPath only after the server's revision arrives, so
            // a failed upload leaves the temporary name and not NewPath.
            MoveFile(TmpPath.FullPath, NewPath.FullPath);
            
            //Informng a client about succesfull conflict resolving
            Raise(ConflictResolved);
        }

        /// <summary>
        /// Hooks progress to the source length, then blocks on the wait handle until the
        /// asynchronous send finishes; EndSend yields the hash bytes that become SentHashSum.
        /// </summary>
        private void Send(PackageOrientedStream stream, PositionReportingFileStream sourceStream)
        {
            HookUpToProgressChange(sourceStream, sourceStream.Length);

            var sourceConverter = new RSyncSender();

            var ar = sourceConverter.BeginSend(sourceStream, stream, null, null);
            ar.AsyncWaitHandle.WaitOne();

            SentHashSum = MathUtils.ConvertHashTable(sourceConverter.EndSend(ar));
        }

        /// <summary>
        /// Compares full paths, with trailing separators stripped, case-insensitively;
        /// GetDirectoryName returns null for a root path, which never equals the folder, so such a
        /// path throws.
        /// </summary>
        private static void EnsureDirectlyInFolder(IBardLocalPath folder, IBardLocalPath path)
        {
            var folderFullPath = Path.GetFullPath(folder.FullPath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var containingFolder = Path.GetDirectoryName(Path.GetFullPath(path.FullPath))
                ?.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (!string.Equals(folderFullPath, containingFolder, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("Conflict file name does not denote a file in the folder of the source file.");
        }

        /// <summary>
        /// Nothing is raised when no handler is attached.
        /// </summary>
        private void Raise(EventHandler eventHandler)
        {
            if (eventHandler == null)
                return;
            eventHandler(this, EventArgs.Empty);
        }

        #endregion

    }
}
