/*
 * Holds a lock-protected list of transfer tasks. Callers can append to it, enumerate a snapshot
 * copy, or sweep it to hibernate unfinished tasks. PreserveTasks runs its action over the live
 * list while holding the lock. The constructor ignores the settings it receives, and
 * MergeSortedTaskLists appends only those tasks whose Id is not already in the existing list.
 */
#region

using System;
using System.Collections.Generic;
using CoreStructure.TransferTasksManagement;
using CoreStructure.Configuration;

#endregion

namespace BackupManagement.TransferTaskManagement
{
    class TransferTasksList : MarshalByRefObject, ITransferTasksList
    {
        private readonly List<ITransferTask> _tasksList;
        private readonly object _taskListLock = new object();

        public TransferTasksList(ProfileConfiguration settings)
        {
            _tasksList = new List<ITransferTask>();
        }

        /// <summary>
        /// Addings sorted list of files to end of sorted _tasksList.
        /// </summary>
        List<ITransferTask> MergeSortedTaskLists(List<ITransferTask> allTasks, List<ITransferTask> tasks)
        {
            //merge sorted FilesList and sorted tasks
            int allTasksCount = allTasks.Count;
            // BinarySearch needs allTasks sorted by Id and searches only the original entries, so
            // duplicates inside tasks are all appended. For example, existing Ids 1, 3, 5 merged
            // with new 3, 4 give 1, 3, 5, 4.
            int taskCount = tasks.Count;
            List<ITransferTask> result = new List<ITransferTask>(allTasks);

            var comparer = new SizeTaskComparer();

            for (int i = 0; i < taskCount; i++)
            {
                ITransferTask task = tasks[i];
                if (allTasks.BinarySearch(0, allTasksCount, task, comparer) < 0)
                {
                    result.Add(task);
                }
            }
            return result;
        }

        /// <summary>
        /// Orders tasks by Id only, which is the ordering the binary search in MergeSortedTaskLists
        /// relies on.
        /// </summary>
        private class SizeTaskComparer : IComparer<ITransferTask>
        {
            public int Compare(ITransferTask x, ITransferTask y)
            {
                return x.Id.CompareTo(y.Id);
            }
        }

        private delegate void ActionOnTask(ITransferTask task);

        void DoActionOnAllTasks(ActionOnTask action)
        {
            lock (_taskListLock)
            {
                foreach (var currentTask in _tasksList)
                {
                    action(currentTask);
                }
            }
        }

        public void Add(IEnumerable<ITransferTask> tasks)
        {
            // Appends without sorting or checking for duplicates. The input sequence is read while
            // the lock is held.
            lock (_taskListLock)
                _tasksList.AddRange(tasks);
        }

        public void PreserveTasks()
        {
            DoActionOnAllTasks(delegate (ITransferTask task)
            {
                // Tasks that are stopped, processing or initial are hibernated, and tasks in any
                // other status, such as completed, are left alone.
                if (task.Status == TransferStatus.Stopped ||
                    task.Status == TransferStatus.Processing ||
                    task.Status == TransferStatus.Initial)
                {
                    task.Hibernate();
                }
            });
        }

        /// <summary>
        /// Enumerates a copy of the list taken under the lock, so concurrent Add does not affect an
        /// enumeration in progress.
        /// </summary>
        public System.Collections.Generic.IEnumerator<ITransferTask> GetEnumerator()
        {
            lock (_taskListLock)
                return new List<ITransferTask>(_tasksList).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region IDisposable
        public void Dispose()
        {
        }
        #endregion
    }
}
