using System;
using CoreStructure.MultiBackupTask.State;

namespace Synchronization
{
    /// <summary>
    /// The state monitors of the file backup runs in progress, by multi-file task id.
    /// </summary>
    public interface IFileBackupMonitorProvider
    {
        IFileBackupStateMonitor GetMonitor(long multiFileTaskId);
        void RegisterMonitor(long multiFileTaskId, IFileBackupStateMonitor monitor);
        void RemoveMonitor(long multiFileTaskId, Guid multiFileTaskApiId);
        void WaitIfMonitorIsSuspended(long multiFileTaskId);
    }
}
