/*
 * Holds transfer tasks in a list guarded by one lock. It offers bulk add, deletion by Id, and
 * enumeration over a snapshot.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using CoreStructure.TransferTasksManagement;
using CoreStructure.Configuration;

namespace BackupManagement.TransferTaskManagement
{
    class TransferTasksList : MarshalByRefObject, ITransferTasksList
    {
        delegate void ActionOnTask(ITransferTask task);
        readonly List<ITransferTask> _tasksList;
        private readonly object _taskListLock = new object();
        
        private List<ITransferTask> MergeSortedTaskLists(List<ITransferTask> allTasks, List<ITransferTask> tasks)
        {
            List<ITransferTask> returnedResult = new List<ITransferTask>(allTasks);
            int countAllTasks = allTasks.Count;
            int countUncompletedTasks = tasks.Count;
            SizeTaskComparer comparer = new SizeTaskComparer();
            for(int i = 0; i < countUncompletedTasks; i++)
            {
                var uncompletedTask = tasks[i];
                int index = allTasks.BinarySearch(0, countAllTasks, uncompletedTask, comparer);
                if (index < 0)
                {
                    returnedResult.Add(uncompletedTask);
                }
            }
            return returnedResult;
        }

        private void DoActionOnAllTasks(ActionOnTask action)
        {
            lock (_taskListLock)
            {
                foreach (var task in _tasksList)
                {
                    action(task);
                }
            }
        }

        public TransferTasksList(ProfileConfiguration settings)
        {
            _tasksList = new List<ITransferTask>();

            int transfersHistoryInDays = settings.TransfersHistoryInDays;
            Predicate<ITransferTask> isTransferObsolete = (ITransferTask task) => DateTime.Now.AddDays(-transfersHistoryInDays) <= task.CompletionDate;
        }
        
        public void Add(IEnumerable<ITransferTask> tasks)
        {
            lock(_taskListLock)
            {
                _tasksList.AddRange(tasks);
            }
        }

        /// <summary>
        /// Matches by Id rather than by reference, so a different instance with the same Id removes
        /// the stored one. Only the first match is removed, and a missing Id is ignored.
        /// </summary>
        public void Delete(ITransferTask task)
        {
            lock (_taskListLock)
            {
                var taskToDelete = _tasksList.FirstOrDefault(x => x.Id == task.Id);
                if(taskToDelete != null)
                    _tasksList.Remove(taskToDelete);
            }
        }

        /// <summary>
        /// Copies the list under the lock and enumerates the copy. Callers can iterate without
        /// holding the lock while other threads add or delete.
        /// </summary>
        public IEnumerator<ITransferTask> GetEnumerator()
        {
            lock (_taskListLock)
                return new List<ITransferTask>(_tasksList).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// Orders tasks by Id only.
        /// </summary>
        private class SizeTaskComparer : IComparer<ITransferTask>
        {
            public int Compare(ITransferTask x, ITransferTask y)
            {
                return x.Id.CompareTo(y.Id);
            }
        }
    }
}
