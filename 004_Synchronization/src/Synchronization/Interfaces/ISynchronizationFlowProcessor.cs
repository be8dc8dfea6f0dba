/*
 * Declares the stages of processing one observed root. These are: queuing observer requests for a
 * local path in a given mode; satisfying active, one-way and additional requests through a
 * transfer group and token; refreshing the root cache; and running a complete synchronization,
 * which also takes backup diffs with upload tasks and an observer helper. Two methods take an
 * optional PathExistenceCheckCache that defaults to null. Every method that reports progress takes
 * a FileStateMonitor.
 */
using CoreStructure;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using Synchronization.ObserversCommon;
using Synchronization.ObserversCommon.Models;
using Synchronization.ObserversCommon.Observers;

namespace Synchronization.Interfaces;

public interface ISynchronizationFlowProcessor
{
    void ProcessActiveSynchronizationRequests(IBardLocalPath localPath, ObservedRoot synchronizedRoot,
        ITransferGroup transferGroup, ITransferToken transferToken, FileStateMonitor monitor,
        SynchronizationObjectFactory globalFactory, PathExistenceCheckCache? pathExistenceCheckCache = null);

    void EnqueueObserverRequests(IBardLocalPath localPath, SyncNowMode mode, FileStateMonitor monitor,
        FSObserver observerChain, PathExistenceCheckCache? pathExistenceCheckCache = null);

    void ProcessOneWaySynchronizationRequests(IBardLocalPath localPath, ObservedRoot synchronizedRoot,
        ITransferGroup transferGroup, ITransferToken transferToken, FileStateMonitor monitor);

    void ProcessAdditionalRequests(IBardLocalPath localPath, ObservedRoot synchronizedRoot,
        ITransferGroup transferGroup, ITransferToken transferToken, FileStateMonitor monitor);

    void UpdateRootCache(ObservedRoot synchronizedRoot);

    void ExecuteSynchronization(IBardLocalPath localPath, ObservedRoot synchronizedRoot,
        ITransferGroup transferGroup, ITransferToken transferToken, BackupDiffsWithUploadTasks backupDiffsWithUploadTasks,
        FileStateMonitor monitor, ObserverHelper observerHelper);
}
