/*
 * Creates a folder on the server under a parent id and reports the id the server assigns. The
 * constructors build an AddDirectoryPackageV4 up front. ProceedRequestInternal sends it, reads one
 * number reply as the new id, stores it and raises IdAssigned through a ThreadSafeEventWrapper.
 * Until that reply arrives, Id throws because _fileId still holds the long.MinValue marker.
 */
using System;
using System.IO.Compression;
using NLog;
using System.Net.Sockets;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using RsyncCommunication.Exceptions;
using RSyncLib;
using RSyncLib.Actions;
using RSyncLib.Checksums;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.Exceptions;
using RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.OverwriteFilePackages;

namespace RsyncCommunication.Actions.Upload
{
    internal class AddFolderRemoteAction : RSyncRemoteAction, IAddRemoteAction
    {
        #region IAddRemoteAction Members

        public long Id
        {
            get
            {
                if (_fileId == long.MinValue)
                    throw new InvalidOperationException("Id not yet assigned");
                return _fileId;
            }

        }

        public string SentHashSum
        {
            get
            {
                // No content hash exists for a folder; reading this throws NotSupportedException.
                throw new NotSupportedException();
            }
        }

        public byte[] SentNonce
        {
            get { return null; }
        }

        #endregion

        /// <summary>
        /// Uses the current local time as the modification date and zero attributes.
        /// </summary>
        public AddFolderRemoteAction(ILoggedUserContext context, long parentId, string name, EncryptionType encryptionType, ILogger logger)
            : this(context, parentId, name, System.DateTime.Now, 0, encryptionType, logger)
        {
            
        }

        public AddFolderRemoteAction(ILoggedUserContext context, long parentId, string name, System.DateTime lastLocalModificationDate, byte attributes, EncryptionType encryptionType, ILogger logger) : base(context, logger)
        {
            // long.MinValue is the marker the Id getter treats as unassigned.
            _fileId = Int64.MinValue;
            _fileIdAssigned = new ThreadSafeEventWrapper<IdAssignedEventArgs>();
            // The encryption type is narrowed to a byte for the package.
            _package = new AddDirectoryPackageV4(parentId, name, lastLocalModificationDate, attributes, (byte)encryptionType);
        }

        #region IAddRemoteAction Members

        readonly AddDirectoryPackageV4 _package;
        long _fileId;

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            stream.SendPackage(_package);

            var response = new NumberValuePackage(stream.ReadPackage());
            // The single number in the reply is taken as the new folder's id.
            _fileId = response.DataSize;

            // Raised on the thread running the request, after _fileId is set, so handlers can read
            // Id.
            OnFileIdAssigned(new IdAssignedEventArgs(_fileId));

        }

        /// <summary>
        /// Occures when an <value>id</value> has been assigned to a new file.
        /// </summary>
        public event EventHandler<IdAssignedEventArgs> IdAssigned
        {
            add { _fileIdAssigned.AddHandler(value); }
            remove { _fileIdAssigned.RemoveHandler(value); }
        }

        private ThreadSafeEventWrapper<IdAssignedEventArgs> _fileIdAssigned;
        /// <summary>
        /// Raises the <see cref="IdAssigned"/> event.
        /// </summary>
        /// <param name="e">The arguments of the event.</param>
        protected virtual void OnFileIdAssigned(IdAssignedEventArgs e)
        {
            _fileIdAssigned.Raise(this, e);
        }


        public void SetThumbnails(byte[] smallThumbnail, byte[] bigThumbnail)
        {
            // Thumbnails are not supported for folders; calling this throws.
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
