/*
 * Declares satisfying the requests of an observed root through a transfer group and token, given a
 * Type array; the existence cache is optional and defaults to null.
 */
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using Synchronization.ObserversCommon.Models;
using System;

namespace Synchronization.Interfaces;

public interface ISynchronizationRequestProcessor
{
    void SatisfyRequests(IBardLocalPath localPath, ObservedRoot synchronizedRoot,
        ITransferGroup transferGroup, ITransferToken transferToken, IFileBackupStateMonitor monitor,
        Type[] types, PathExistenceCheckCache? pathExistenceCheckCache = null);
}
