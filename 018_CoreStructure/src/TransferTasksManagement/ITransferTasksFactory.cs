/*
 * Creates transfer tasks once Initialize has received the synchronization manager. It builds
 * download update tasks for a remote element within a root and group, upload tasks, and commit
 * tasks. Upload and commit tasks carry overwrite decisions, a token, a trial number, a group and a
 * transfer type. HookUpTransferGroupToUploadTask links a transfer group to an existing upload
 * task.
 */
using System;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.RemoteCommunication;
using GarraNia.Paths;

namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferTasksFactory
    {
        void Initialize(ISynchronizationManager synchronizationManager);
        /// <summary>
        /// The download task takes an IDownloadOverwriteDecisionProvider for the local file, while
        /// the upload and commit tasks take an IUploadOverwriteDecisionProvider.
        /// </summary>
        IDownloadTransferTask CreateUpdateTask(IBardLocalPath localTargetPath, RemoteElementInformation remoteElement,
                                               BaseStructures.ISynchronizationRoot synchronizationRoot,
													ITransferGroup transferGroup,
                                                    IDownloadOverwriteDecisionProvider downloadOverwriteDecisionProvider,
                                                    TransferAction action, int trialNumber);
        /// <summary>
        /// token and trialNumber come from the caller. ITransferTasksManager.GetUploadToken returns
        /// an ITransferToken, the type taken here.
        /// </summary>
        IUploadTransferTask CreateUploadTask(IBardLocalPath localPath, IFSInfo localElement, 
                                             string remoteName, TransferAction transferAction, 
                                             AddItemEffect addItemEffect, 
                                             IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider, 
                                             RemoteFileDescription remoteFileDescription, bool forceVSS,
                                             ITransferToken token, int trialNumber, 
                                             ITransferGroup uploadTransferGroup, DateTime originalCreationTime, TransferType transferType);

        void HookUpTransferGroupToUploadTask(ITransferGroup transferGroup, IUploadTransferTask uploadTransferTask);
        /// <summary>
        /// Takes the same arguments as CreateUploadTask, except that it adds targetRemotePathBase
        /// and drops originalCreationTime.
        /// </summary>
        IUploadTransferTask CreateCommitTask(IBardLocalPath localPath, IFSInfo localElement,
            IBardVisualRemotePath targetRemotePathBase,
            string remoteName, TransferAction transferAction,
            AddItemEffect addItemEffect,
            IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider,
            RemoteFileDescription remoteFileDescription, bool forceVSS,
            ITransferToken token, int trialNumber,
            ITransferGroup uploadTransferGroup, TransferType transferType);
    }
}
