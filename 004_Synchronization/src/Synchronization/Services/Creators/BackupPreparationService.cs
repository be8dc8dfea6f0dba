/*
 * Prepares each synchronization root for a one-way file backup and folds the root's results back
 * into shared lists. It opens a transfer group for the root and registers it under the root's
 * remote id. It can also verify files from an earlier backup on the server, and it creates the
 * diff container for the root. ProcessBackupResults must run after analysis: it appends the root's
 * diffs and upload tasks to collections the caller owns, then reports AnalysisFinished to the
 * monitor. Error reasons that the monitor holds for the root choose between a Success and a
 * Warning outcome, and two of those reasons also cancel the transfer group.
 */
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Models;
using Synchronization.Interfaces.Creators;
using Synchronization.Interfaces.Validators;
using Synchronization.Providers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Synchronization.Services.Creators
{
    public class BackupPreparationService : IBackupPreparationService
    {
        private readonly IBackupVerificationService _backupVerificationService;
        private readonly IStreamDecoratorProviderFactory _cryptingDecorator;
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly ILoggedUserContext _loggedUserContext;
        private readonly ITransferGroupInitializer _transferGroupInitializer;
        private readonly IFileBackupTransferGroupProvider _fileBackupTransferGroupProvider;

        public BackupPreparationService(IBackupVerificationService backupVerificationService, IStreamDecoratorProviderFactory cryptingDecorator, ISynchronizationDatabase synchronizationDatabase, ILoggedUserContext loggedUserContext, ITransferGroupInitializer transferGroupInitializer, IFileBackupTransferGroupProvider fileBackupTransferGroupProvider)
        {
            _backupVerificationService = backupVerificationService;
            _cryptingDecorator = cryptingDecorator;
            _synchronizationDatabase = synchronizationDatabase;
            _loggedUserContext = loggedUserContext;
            _transferGroupInitializer = transferGroupInitializer;
            _fileBackupTransferGroupProvider = fileBackupTransferGroupProvider;
        }

        /// <summary>
        /// Uses Normal mode, OneWay type and no source connection, so the factory first looks for
        /// an existing file transfer group for this root before creating one. The root must already
        /// have a remote id, because .Value throws on null. The provider receives a second
        /// preparing handle made from the group itself, separate from the one returned through
        /// preparingHandle.
        /// </summary>
        public ITransferGroup InitializeTransferGroupForRoot(FileStateMonitor monitor, SynchronizationRootWithUploadTasks synchronizationRootWithUploadTask, out ITransferGroupPreparingHandle preparingHandle)
        {
            var transferGroup = _transferGroupInitializer.InitialiseTransferGroup(monitor, null, SyncNowMode.Normal, SynchronizationType.OneWay, out preparingHandle, synchronizationRootWithUploadTask.SynchronizationRoot.RemoteId.Value);
            _fileBackupTransferGroupProvider.RegisterTransferGroup(synchronizationRootWithUploadTask.SynchronizationRoot.RemoteId.Value, new TransferGroupWithHandle() { TransferGroup = transferGroup, TransferGroupPreparingHandle = transferGroup.CreatePreparingHandle() });
            return transferGroup;

        }

        public async Task PrepareBackupEnvironment(bool requireBackupVerification, Guid backupId, SynchronizationRootWithUploadTasks synchronizationRootWithUploadTask)
        {

            // Verification is awaited before anything else, so missing-file flags are in the
            // database before the root is analysed; errors inside it are logged, not thrown.
            if (requireBackupVerification)
            {
                await _backupVerificationService.VerifyBackupFiles(backupId, synchronizationRootWithUploadTask.SynchronizationRoot);
            }

            if (synchronizationRootWithUploadTask.SynchronizationRoot.Encrypted == 1)
            {
                _cryptingDecorator.GetProvider(EncryptionType.Aes256);
            }
        }

        /// <summary>
        /// True when either the logged user's token or the monitor has been cancelled, so the
        /// caller sees cancellation from both sources through one check.
        /// </summary>
        public bool IsCancellationRequested(IFileBackupStateMonitor monitor)
        {
            return _loggedUserContext.UserAuthToken.Token.IsCancellationRequested || monitor.IsCanceled;
        }

        public BackupDiffsWithUploadTasks CreateBackupDiffsWithUploadTasks(ISynchronizationRoot rootNode)
        {
            // The flag passed with the root path is true when the database has no entry for that
            // path, as for a root never recorded before.
            return new BackupDiffsWithUploadTasks(new BackupDiffs(rootNode.LocalPath.ToString(), !_synchronizationDatabase.FileExistsInDatabase(rootNode.LocalPath)));
        }

        public void ProcessBackupResults(List<BackupDiffs> backupDiffs, SynchronizationRootWithUploadTasks synchronizationRootWithUploadTask, BackupDiffsWithUploadTasks backupDiffsWithUploadTasks, ITransferGroup transferGroup, FileStateMonitor monitor)
        {
            // Returns before adding or reporting anything, so no AnalysisFinished is sent for a
            // root without diffs.
            if (backupDiffsWithUploadTasks?.BackupDiffs == null) return;

            // The path is adjusted before the diffs join the shared list, so later readers of
            // backupDiffs see the changed root path.
            backupDiffsWithUploadTasks.BackupDiffs.ChangeRootLocalAbsolutePathForFileIfChanges();
            backupDiffs.Add(backupDiffsWithUploadTasks.BackupDiffs);
            synchronizationRootWithUploadTask.UploadTransferTasks.AddRange(backupDiffsWithUploadTasks.UploadTransferTasks);
            var backupOutcome = ApiControllers.Status.StatusOutcome.Success;
            bool possibleDevBehaviour = false;
            // Any entry for this root in the error reasons makes the outcome Warning, even when
            // its list is empty.
            if (synchronizationRootWithUploadTask?.SynchronizationRoot?.RemoteId.HasValue == true)
            {
                var synchronizationRootRemoteId = synchronizationRootWithUploadTask.SynchronizationRoot.RemoteId.Value;

                if (monitor
                .GetBackupErrorReasons()
                .TryGetValue(
                synchronizationRootRemoteId,
                out var backupErrorReasons))
                {
                    backupOutcome = ApiControllers.Status.StatusOutcome.Warning;
                    // The flag is set only for a non-null list holding POSSIBLE_DEV_URLERROR or
                    // POSSIBLE_DEV_WEBEXCEPTION; a list with only other reasons gives Warning and
                    // leaves it false.
                    possibleDevBehaviour = backupErrorReasons != null && (backupErrorReasons.Contains(CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.POSSIBLE_DEV_URLERROR) || backupErrorReasons.Contains(CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.POSSIBLE_DEV_WEBEXCEPTION));
                }
            }
            // Only for those two reasons, the root's active-sync flag is set in the database and
            // the transfer group is cancelled; AnalysisFinished is still sent afterwards.
            if (possibleDevBehaviour)
            {
                _synchronizationDatabase.UpdateActiveSyncFlag(synchronizationRootWithUploadTask.SynchronizationRoot.LocalPath, true);
            }

            if (possibleDevBehaviour)
            {
                transferGroup.SetOutcome(TransferGroupOutcome.Cancelled);
            }


            // Analysis-finished is always reported once diffs exist, with Success unless error
            // reasons were found.
            monitor.StateChanged(new AnalysisFinished(backupOutcome, transferGroup.TransferGroupId));
        }
    }
}
