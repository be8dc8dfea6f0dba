/*
 * Declares creation of a FileStateMonitor for one remote root node from the task id, optional
 * schedule id, backup id and roots with upload tasks.
 */
using System.Collections.Generic;
using CoreStructure;
using CoreStructure.ServiceModels.FileBackup;

namespace Synchronization.Interfaces.Creators;

public interface IFileStateMonitorInitializer
{
    FileStateMonitor InitialiseMonitor(long rootNodeRemoteId, string backupTaskId,
        long? scheduleId, List<SynchronizationRootWithUploadTasks> synchronizationRootWithUploadTasks, string backupId);
}
