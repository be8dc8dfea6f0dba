/*
 * Builds the concrete rsync remote actions behind IActionsAbstractFactory. Every method hands the
 * new action the stored user context, a logger from that context's GetLogger and the caller's
 * arguments. The file-upload actions also get a stream decorator provider from the provider
 * factory. The regular add and overwrite paths first pass the description's compression flag
 * through the compression feature, so the provider is chosen from the adjusted description. The
 * three dependencies are fixed at construction and shared by all actions the factory creates.
 */
using System;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication.Actions;
using RsyncCommunication.Actions.Upload;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Rsync;
using RsyncCommunication.Actions.TransferProgress;
using RsyncCommunication.Actions.UserAccount;
using RsyncCommunication.Actions.TwoWaySynchronization;
using GarraNia.Paths;
using CoreStructure.FunctionalSubsystems;
using Helpers;
using CoreStructure.TransferTasksManagement;
using RsyncCommunication.Actions.Synchronization;

namespace RsyncCommunication.Actions
{
    public class RemoteActionsFactory:IActionsAbstractFactory
    {
        #region Fields
        /// <summary>
        /// Used only by the regular add and overwrite methods, which replace CompressPackages with
        /// whatever EnsureAvaliability returns for the requested value.
        /// </summary>
        private AbstractPackageCompressionFeature _compressionFeature;
        /// <summary>
        /// Supplies the StreamDecoratorProvider for upload actions. It is looked up by encryption
        /// type for the empty damaged file and by the full description for regular adds and
        /// overwrites.
        /// </summary>
        private IStreamDecoratorProviderFactory _factory;        
        private ILoggedUserContext _userContext;

        #endregion
        #region Constructor
        /// <summary>
        /// No argument is checked here; a null context would only surface when a Create method
        /// calls GetLogger on it.
        /// </summary>
        public RemoteActionsFactory(ILoggedUserContext userContext,IStreamDecoratorProviderFactory factory, AbstractPackageCompressionFeature compressionFeature)
        {
            _factory = factory;
            _compressionFeature = compressionFeature;            
            _userContext = userContext;            
        }

        #endregion
        #region Methods
        public IRemoveSynchronizationRootAction CreateRemoveSynchronizationRootAction(long fileId, string sid)
        {
            return new RemoveSynchronizationRootRemoteAction(_userContext,fileId,sid,_userContext.GetLogger());
        }

        public IUpdateSynchronizationRootAction CreateMigrateSynchronizationRootAction(string remotePath, string scheduleName)
        {
            return new MigrateSynchronizationRootAction(_userContext, remotePath, scheduleName,_userContext.GetLogger());
        }

        public ISSNActRemoteAction CreateFilesSSNActRemoteAction(Guid transferGroup, long fileId, TransferGroupDetailedStatus detailedStatus, Guid occurrenceId)
        {
            // The status enum is passed to the action as its byte value.
            return new FilesSSNActRemoteAction(_userContext,transferGroup,fileId,(byte)detailedStatus, occurrenceId,_userContext.GetLogger());
        }

        public ISSNActRemoteAction CreateDbSSNActRemoteAction(Guid transferGroup, long backupId, TransferGroupDetailedStatus detailedStatus, Guid occurrenceId)
        {
            return new DbSSNActRemoteAction(_userContext, transferGroup, backupId, (byte)detailedStatus, occurrenceId, _userContext.GetLogger());
        }

        /// <summary>
        /// Only the files variant takes an occurrence id for fulfillment, and that id may be null;
        /// the database variant has none.
        /// </summary>
        public ISSNFulfillmentRemoteAction CreateFilesSSNFulfillmentRemoteAction(Guid transferGroup, long fileId,ITransferLogSummary transferLog,Guid? occurrenceId)
        {
            return new FilesSSNFulfillmentRemoteAction(_userContext,transferGroup,fileId,transferLog,occurrenceId,_userContext.GetLogger());

        }
        public ISSNFulfillmentRemoteAction CreateDbSSNFulfillmentRemoteAction(Guid transferGroup, long backupId, ITransferLogSummary transferLogSummary)
        {
            return new DbSSNFulfillmentRemoteAction(_userContext, transferGroup, backupId,transferLogSummary, _userContext.GetLogger());
        }

        /// <summary>
        /// File and database schedule updates share one shape, a task id plus a schedule guid, and
        /// both return a plain IRemoteAction.
        /// </summary>
        public IRemoteAction CreateUpdateSynchronizationRootAction(long fileTaskId, Guid scheduleGuid)
        {
            return new UpdateSynchronizationRootScheduleAction(_userContext, fileTaskId, scheduleGuid,_userContext.GetLogger());
        }

        public IRemoteAction CreateUpdateDatabaseRootAction(long dbTaskId, Guid scheduleGuid)
        {
            return new UpdateDbBackupScheduleAction(_userContext, dbTaskId, scheduleGuid, _userContext.GetLogger());
        }

        public IAddRemoteAction CreateEmptyDamagedFileAction(long parentId, string fileName, EncryptionType encryptionType)
        {            
            // The description is built here from the encryption type and two false flags. The
            // provider is looked up by that encryption type alone, not by the description.
            return new AddEmptyDamagedFileAction(_userContext,parentId, fileName,new RemoteFileDescription(encryptionType,false,false),_factory.GetProvider(encryptionType),_userContext.GetLogger());
        }

        public IAddRemoteAction CreateAddNewFolderAction(long parentId, string folderName, EncryptionType encryptionType)
        {
            // Folders get no stream or provider; only the encryption type is passed on.
            return new AddFolderRemoteAction(_userContext, parentId, folderName, encryptionType, _userContext.GetLogger());
        }

        

        public IAddRemoteAction CreateAddRegularFileRemoteAction(long parentId,string fileName,DateTime localModificationDate,byte attributes,
            bool folder,string contentType,System.IO.Stream localFileStream,RemoteFileDescription remoteFileDescription)
        {
            // Must run before GetProvider below: the provider is picked from the description, so
            // the compression flag has to hold its final value first.
            remoteFileDescription.CompressPackages = _compressionFeature.EnsureAvaliability(remoteFileDescription.CompressPackages);
            
            return new AddRegularFileRemoteAction(_userContext,parentId,fileName,localModificationDate,attributes,folder, contentType, localFileStream, remoteFileDescription, _factory.GetProvider(remoteFileDescription),_userContext.GetLogger());
        }

        /// <summary>
        /// As with an add, the provider here is chosen from the whole description, after compression
        /// has been adjusted.
        /// </summary>
        public IUploadRemoteAction CreateOverwriteFileRemoteAction(long overwrittenFileId,DateTime newFileLocalModificationDate,byte newFileAttributes,bool newFileIsFolder,
            string newFileContentType,System.IO.Stream newFileLocalStream,RemoteFileDescription remoteFileDescription)
        {
            // This same adjusted description object is then both stored in the action and used to
            // look up the provider.
            remoteFileDescription.CompressPackages = _compressionFeature.EnsureAvaliability(remoteFileDescription.CompressPackages);
            return new OverwriteFileRemoteAction(_userContext,overwrittenFileId,newFileLocalModificationDate,newFileAttributes,newFileIsFolder,newFileContentType,newFileLocalStream,remoteFileDescription,_factory.GetProvider(remoteFileDescription),_userContext.GetLogger());
        }
        #region UserAcount
        /// <summary>
        /// Both user-account actions derive from SendSinglePackageRSyncAction and send one package
        /// built from these arguments.
        /// </summary>
        public IRemoteAction CreateSetComputerName(string sid, string computerName)
        {
            return new SetComputerNameRemoteAction(_userContext, sid, computerName, _userContext.GetLogger());
        }

        public IRemoteAction CreateSetAllowRemoteLogout(bool allowRemoteLogout)
        {
            return new SetAllowRemoteLogoutAction(_userContext, allowRemoteLogout, _userContext.GetLogger());
        }
        #endregion       

        #region TwoWaySyncronizationPublic
        public IRemoteAction AttachTwoWaySynchronizationRootAction(long elementId)
        {
            return new AttachTwoWaySynchronizationRemoteAction(_userContext,elementId, _userContext.GetLogger());
        }

        public IRemoteAction CreateAddTwoWaySynchronizationRootAction(long elementId)
        {
            return new AddTwoWaySynchronizationRemoteAction(_userContext,elementId,_userContext.GetLogger());
        }

        /// <summary>
        /// Both local paths arrive as plain strings here, while CreateCommitAction below takes an
        /// IBardLocalPath together with a revision and MD5 bytes.
        /// </summary>
        public ITwoWaySynchronizationAction CreateUpdateAction(long elementId, string targetLocalPath, string tmpLocalPath, DateTime lastTransferModificationDate)
        {
            return new UpdateRemoteAction(_userContext,elementId, targetLocalPath, tmpLocalPath, lastTransferModificationDate,_userContext.GetLogger());
        }

        public ICommitAction CreateCommitAction(long elementId, IBardLocalPath sourceLocalPath, long revision, DateTime lastLocalModificationDate, byte[] md5)
        {
            return new CommitRemoteAction(_userContext, elementId, sourceLocalPath, revision, lastLocalModificationDate, md5,_userContext.GetLogger());
        }
        #endregion

        #region TransferProgress
        /// <summary>
        /// The files and databases progress methods take the same three values and differ only in
        /// the action type they build.
        /// </summary>
        public ITransferProgressRemoteAction CreateFilesTransferProgressAction(long backupId, long transferGroupSize, long transferredDataAmount)
        {
            return new FilesTransferProgressRemoteAction(_userContext,backupId, transferGroupSize, transferredDataAmount,_userContext.GetLogger());
        }

        public ITransferProgressRemoteAction CreateDbsTransferProgressAction(long backupId, long transferGroupSize, long transferredDataAmount)
        {
            return new DbsTransferProgressRemoteAction(_userContext, backupId, transferGroupSize, transferredDataAmount, _userContext.GetLogger());
        }

        /// <summary>
        /// Takes no arguments beyond the context and logger that every action receives.
        /// </summary>
        public ITransferProgressRemoteAction CreateGetTransferProgressIntervalAction()
        {
            return new GetTransferProgressIntervalRemoteAction(_userContext, _userContext.GetLogger());
        }
        #endregion
        #endregion


    }
}
