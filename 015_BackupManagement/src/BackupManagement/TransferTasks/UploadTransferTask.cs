/*
 * Builds upload actions for a file or folder from the source connection and creation time given at
 * construction. The subclass counts CreateUploadAction calls: the first call and any element with
 * a positive DatabaseId use the normal upload. Any later call without such an id looks up the
 * parent's remote id, lists that parent's items through the public API and, on an exact name
 * match, overwrites that remote item by its id. Each lookup step that finds nothing falls back to
 * the normal upload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseStructures;
using Communication.PublicApi;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using NLog;
using SynchDb;
using TransferGroupsComponents;

namespace BackupManagement.TransferTasks
{
    internal class UploadTransferTask : BaseUploadTransferTask
    {
        private readonly IActionsAbstractFactory _actionsFactory;
        /// <summary>
        /// Passed to ObtainWorkingCopy by both the add and the overwrite actions in place of the
        /// current time.
        /// </summary>
        private DateTime _originalCreationTime;
        private ISourceConnection _sourceConnection;
        public DateTime OriginalCreationTime => _originalCreationTime;

        public UploadTransferTask(IFSInfo localElement, TransferAction transferAction,
            IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider,
            IInternetConnectionChronServant retryManager, ISimplifiedUserQueriesFacade queriesManager,
            ISynchronizationDatabase synchronizationDatabase, ISynchronizationDatabaseHandlesManager synchDbHandlesManager,
            ITransferToken token, int trialNumber, RemoteFileDescription remoteFileDescription, bool forceVSS,
            IActionsAbstractFactory actionsFactory, ITransferGroup transferGroup, DateTime originalCreationTime,
            ISourceConnection sourceConnection, IUploadTasksStatistics statistics, ILoggedUserContext context,
            TransferType transferType, ILogger logger) :
            base(localElement, transferAction, uploadOverwriteDecisionProvider, retryManager, queriesManager,
                synchronizationDatabase, synchDbHandlesManager, token, trialNumber,
                remoteFileDescription, forceVSS, transferGroup, statistics, context, transferType, logger,
                null)
        {
            // The base receives null for its PublicApiClient argument.
            _actionsFactory = actionsFactory;
            _originalCreationTime = originalCreationTime;
            _sourceConnection = sourceConnection;
        }

        protected override IUploadRemoteAction CreateAddNewElementUploadAction(long parentDatabaseId, IFSInfo info,
            bool isFolder)
        {
            return _actionsFactory.CreateAddRegularFileRemoteAction(parentDatabaseId, LocalPath.GetFileName(),
                info.LastWriteTime, (byte)Extensions.FileAttributesToSbyte(info.Attributes), isFolder,
                _sourceConnection.GetMimeType(LocalPath),
                ObtainWorkingCopy(isFolder, LocalPath, Token, _sourceConnection, _originalCreationTime),
                RemoteFileDescription);
        }

        protected override IUploadRemoteAction CreateOverwriteUploadAction(long remoteId, IFSInfo info, bool isFolder)
        {
            return _actionsFactory.CreateOverwriteFileRemoteAction(remoteId, info.LastWriteTime,
                (byte)Extensions.FileAttributesToSbyte(info.Attributes), isFolder,
                _sourceConnection.GetMimeType(LocalPath),
                ObtainWorkingCopy(isFolder, LocalPath, Token, _sourceConnection, _originalCreationTime),
                RemoteFileDescription);
        }
    }

    internal class OverwriteOnSecondUploadTryWhenFileHasNoRemoteIdUploadTransferTask : UploadTransferTask
    {
        /// <summary>
        /// Counts CreateUploadAction calls on this task: 0 means the first attempt.
        /// </summary>
        private long _uploadCount;
        private readonly PublicApiClient _fileInformationClient;

        public OverwriteOnSecondUploadTryWhenFileHasNoRemoteIdUploadTransferTask(IFSInfo localElement,
            TransferAction transferAction, IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider,
            IInternetConnectionChronServant retryManager, ISimplifiedUserQueriesFacade queriesManager,
            ISynchronizationDatabase synchronizationDatabase, ISynchronizationDatabaseHandlesManager synchDbHandlesManager,
            ITransferToken token, int trialNumber, RemoteFileDescription remoteFileDescription, bool forceVSS,
            IActionsAbstractFactory actionsFactory, ITransferGroup transferGroup, DateTime originalCreationTime,
            ISourceConnection sourceConnection, IUploadTasksStatistics statistics, ILoggedUserContext context,
            TransferType transferType, ILogger logger, PublicApiClient fileInformationClient) :
            base(localElement, transferAction, uploadOverwriteDecisionProvider, retryManager, queriesManager,
                synchronizationDatabase, synchDbHandlesManager, token, trialNumber,
                remoteFileDescription, forceVSS, actionsFactory, transferGroup, originalCreationTime,
                sourceConnection, statistics, context, transferType, logger)
        {
            _fileInformationClient = fileInformationClient;
        }

        protected override IUploadRemoteAction CreateUploadAction(bool isFolder)
        {
            // Example: on the first call the count goes from 0 to 1 and a plain upload follows,
            // and on the second call the count goes from 1 to 2 and the remote lookup below is
            // tried.
            if (_uploadCount == 0)
            {
                _uploadCount++;
                return base.CreateUploadAction(isFolder);
            }

            _uploadCount++;
            var synchElement = SynchronizationDatabase.GetElementData(LocalPath, null);

            // The stored element is read through IMutableSynchronizedElement to reach DatabaseId.
            var updatableSychElement = synchElement as IMutableSynchronizedElement;

            // A positive id keeps the normal upload path, and only a null or non-positive id goes
            // on to the remote lookup.
            if (updatableSychElement.DatabaseId is { } && updatableSychElement.DatabaseId > 0)
            {
                return base.CreateUploadAction(isFolder);
            }

            _logger.Warn("{message} {uploadCount} {localPath}", "RemoteId is null. It is possible that file exists in cloud storage", _uploadCount, LocalPath.FullPath);

            // Folders and files use different database lookups for the parent remote id, and both
            // take the wrapped full local path.
            long? remoteParentId = isFolder
                                       ? SynchronizationDatabase.GetDirectoryRemoteParentIdByLocalPath(IBardLocalPath.Wrap(LocalPath.FullPath, _logger), null)
                                       : SynchronizationDatabase.GetRemoteParentIdByLocalPath(IBardLocalPath.Wrap(LocalPath.FullPath, _logger), null);

            // Blocks on the async call. A missing remote parent id falls back to a plain upload.
            if (remoteParentId == null)
            {
                return base.CreateUploadAction(isFolder);
            }

            var remoteItems = _fileInformationClient.GetTreeItems(new List<long> { remoteParentId.Value }).Result.Files;
            // The name must match exactly, case included, under the same parent. More than one
            // match makes SingleOrDefault throw.
            var remoteItem = remoteItems.SingleOrDefault(item => item.Name.Equals(LocalPath.GetFileName(), StringComparison.Ordinal) && item.ParentId == remoteParentId);
            if (remoteItem == null)
            {
                _logger.Warn("{message} {localPath}", "Backend did not provide remote id", LocalPath.FullPath);
                return base.CreateUploadAction(isFolder);
            }

            var remoteId = remoteItem.FileId;

            _logger.Warn("{message} {fileRemoteId} {remoteParentId} {localPath}", "Trying to overwrite file", remoteId, remoteParentId, LocalPath.FullPath);
            // This goes straight to an overwrite of the found remote id, passing _localElement as
            // the element info.
            return CreateOverwriteUploadAction(remoteId, _localElement, isFolder);

        }
    }
}
