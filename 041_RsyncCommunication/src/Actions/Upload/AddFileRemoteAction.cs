using System;
using System.Threading;
using System.Linq;
using CoreStructure.RemoteCommunication.Actions;
using RSyncLib;
using RSyncLib.DataPackages;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.RemoteCommunication.Exceptions;
using RSyncLib.DataPackages.InitTaskPackages;
using System.IO;
using Helpers;
using CoreStructure.FunctionalSubsystems.Crypt;

using RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.AddFilePackages;
using NLog;

namespace RsyncCommunication.Actions.Upload
{
    /// <summary>
    /// Represents abstract action for add file operations using remote computers.
    /// </summary>
    public abstract class AddFileRemoteAction : UploadRemoteAction, IAddRemoteAction
    {
        #region Accessors
        /// <summary>
        /// Gets id of parent of the file.
        /// </summary>
        protected long ParentId { get; }
        /// <summary>
        /// Gets name of the file which will be created.
        /// </summary>
        protected string FileName { get; }
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes new instance of the <see cref="AddFileRemoteAction"/> class.
        /// </summary>
        /// <param name="context">Object that represent context of logged user.</param>
        /// <param name="parentId">Id of parent of the file.</param>
        /// <param name="fileName">Name of the file which will be created.</param>
        /// <param name="localModificationDate">Local modification date for which file tries to be uploaded.</param>
        /// <param name="attributes">Attributes of the file.</param>
        /// <param name="folder"><b>True</b> if file is a folder, otherwise <b>false</b>.</param>
        /// <param name="contentType">Content type of the file.</param>
        /// <param name="localFileStream">Local <see cref="Stream"/> together with <see cref="StreamDecoratorProvider"/></param>
        /// <param name="remoteFileDescription">Object, that describes remote peer and its features.</param>
        /// <param name="streamDecoratorProvider">Object, that extra wrap stream to perform compression, encryption and another stuff.</param>
        /// <param name="logger">Logger to perform logging of file transfer.</param>
        /// <param name="cancellationToken">Token, that allows to cancel opreation.</param>
        protected AddFileRemoteAction(ILoggedUserContext context,long parentId,string fileName,DateTime localModificationDate,
            byte attributes,bool folder,string contentType,
            Stream localFileStream,CoreStructure.RemoteCommunication.RemoteFileDescription remoteFileDescription,
            StreamDecoratorProvider streamDecoratorProvider, NLog.ILogger logger, CancellationToken cancellationToken) 
            :base(context,localModificationDate,attributes,folder, contentType, localFileStream, remoteFileDescription, streamDecoratorProvider, logger, cancellationToken)
        {            
            // These are fixed at construction and are used by subclasses when they build the init
            // package.
            ParentId = parentId;
            FileName = fileName;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Handles <see cref="UploadStartedPackage"/>.
        /// </summary>
        /// <param name="stream"></param>
        protected override void HandleUploadStarted(PackageOrientedStream stream)
        {
            // The server returns the new file id in the DataSize field of a number package. This
            // read must come first, before any upload data.
            NumberValuePackage numberPackage = new NumberValuePackage(stream.ReadPackage());
            // The id is stored before the event fires, so handlers that query the action already
            // see it.
            _fileId = numberPackage.DataSize;
            OnFileIdAssigned(new IdAssignedEventArgs(numberPackage.DataSize));
        }
        #endregion
        #region Events
        /// <summary>
        /// Handlers are kept in a thread-safe wrapper, because the event is raised on the transfer
        /// thread.
        /// </summary>
        private ThreadSafeEventWrapper<IdAssignedEventArgs> _fileIdAssigned = new ThreadSafeEventWrapper<IdAssignedEventArgs>();
        /// <summary>
        /// Raises when id of file is returned from server.
        /// </summary>
        public event EventHandler<IdAssignedEventArgs> IdAssigned
        {
            add
            {
                _fileIdAssigned.AddHandler(value);
            }
            remove
            {
                _fileIdAssigned.RemoveHandler(value);
            }
        }
        /// <summary>
        /// Raises when id of file is returned from server.
        /// </summary>
        /// <param name="e">Argument that contains id of file.</param>
        protected virtual void OnFileIdAssigned(IdAssignedEventArgs e)
        {
            _fileIdAssigned.Raise(this, e);
        }
        #endregion
    }
}
