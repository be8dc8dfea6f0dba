/*
 * Keeps the state monitor of each running multi-file backup task, keyed by task id, behind one
 * lock so that several threads can register, look up and remove monitors. Removing a task also
 * drops its entry from the network backup error limiter, which is keyed by the task's API GUID.
 * WaitIfMonitorIsSuspended lets a worker block while its task is suspended.
 */
using CoreStructure.MultiBackupTask.State;
using CoreStructure.NetworkBackupErrorLimiter;
using System.Collections.Generic;
using System.Threading;

namespace Synchronization.Providers
{
    public class FileBackupMonitorProvider : IFileBackupMonitorProvider
    {
        private readonly INetworkBackupErrorLimiter _networkBackupErrorLimiter;
        public FileBackupMonitorProvider(INetworkBackupErrorLimiter networkBackupErrorLimiter)
        {
            _networkBackupErrorLimiter = networkBackupErrorLimiter;
        }

        private readonly Dictionary<long, IFileBackupStateMonitor> _storage = new Dictionary<long, IFileBackupStateMonitor>();
        private readonly object _lock = new object();

        public IFileBackupStateMonitor GetMonitor(long multiFileTaskId)
        {
            lock (_lock)
            {
                // Unknown ids give null.
                return _storage.TryGetValue(multiFileTaskId, out var monitor) ? monitor : null;
            }
        }

        public void RegisterMonitor(long multiFileTaskId, IFileBackupStateMonitor monitor)
        {
            lock (_lock)
            {
                // Registering an id again replaces its monitor.
                _storage[multiFileTaskId] = monitor;
            }
        }

        public void RemoveMonitor(long multiFileTaskId, System.Guid multiFileTaskApiId)
        {
            lock (_lock)
            {
                _storage.Remove(multiFileTaskId);
            }
            // Runs outside the lock. The limiter is optional and is skipped when null.
            _networkBackupErrorLimiter?.Remove(multiFileTaskApiId);
        }

        public void WaitIfMonitorIsSuspended(long multiFileTaskId)
        {
            IFileBackupStateMonitor monitor;
            lock (_lock)
            {
                // Unlike GetMonitor, an unregistered id makes the indexer throw
                // KeyNotFoundException. Null is returned early only for a monitor that was
                // registered as null.
                monitor = _storage[multiFileTaskId];
            }

            if (monitor == null) return;

            // The lock is held only for the lookup, so polling every 3 seconds blocks no other
            // caller. Cancellation is checked after each sleep, so a canceled suspended task
            // returns within about 3 seconds.
            while (monitor.IsSuspended)
            {
                Thread.Sleep(3000);

                if (monitor.IsCanceled)
                    return;
            }
        }
    }
}
