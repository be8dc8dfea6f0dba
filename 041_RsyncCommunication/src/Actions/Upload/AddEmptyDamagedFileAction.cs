/*
 * Add action for an empty damaged file. It reuses the AddFileRemoteAction pipeline but swaps the
 * init package for an AddEmptyDamagedFilePackage that carries only the parent id, the name and the
 * encryption type as a byte.
 */
using CoreStructure.FunctionalSubsystems.Crypt;
using Helpers;
using NLog;
using RSyncLib;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.AddFilePackages;

using System;

namespace RsyncCommunication.Actions.Upload
{
    class AddEmptyDamagedFileAction : AddFileRemoteAction
    {
        #region Constructor
        /// <summary>
        /// Fills the remaining upload parameters with fixed values: the current time, zero
        /// attributes, not a folder, an empty content type, no stream and no cancellation.
        /// </summary>
        public AddEmptyDamagedFileAction(ILoggedUserContext context, long parentId, string name,
            CoreStructure.RemoteCommunication.RemoteFileDescription remoteFileDescription,
            StreamDecoratorProvider streamDecoratorProvider, NLog.ILogger logger)
            : base(context,parentId, name, DateTime.Now, 0, false, string.Empty, null, remoteFileDescription, streamDecoratorProvider, logger, System.Threading.CancellationToken.None)
        {
        }
        #endregion
        #region Methods
        protected override UploadRequestPackage GenerateInitPackage()
        {
            return new AddEmptyDamagedFilePackage(ParentId, FileName, (byte)RemoteFileDescription.Encryption);
        }	
        #endregion
        
    }
}
