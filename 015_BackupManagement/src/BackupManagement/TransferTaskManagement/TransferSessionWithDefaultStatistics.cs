/*
 * Keeps per-batch counters for a transfer session: how many files are in the batch, how many are
 * done, and the total and completed bytes. Derived sessions call CalcTaskAdded, CalcTaskCompleted
 * and CalcTaskStopped as tasks move, and supply the partial bytes of the running task through
 * TransferredDataAmount. CurrentStatistics combines both. Adding a task while the session is Idle
 * first zeroes the counters, so a new batch starts from scratch. The counters are guarded by
 * _statisticsLock, and C# lock is re-entrant, so reading Idle inside CalcTaskAdded does not
 * deadlock.
 */
using System;
using CoreStructure.TransferTasksManagement;

namespace BackupManagement.TransferTaskManagement
{
    public abstract class TransferSessionWithDefaultStatistics : MarshalByRefObject, ITransferSession
    {
        private readonly object _statisticsLock = new object();
        private long _completedTasksDataAmount = 0;
        private int _transferredFilesCount = 0;
        private int _totalFilesCount = 0;
        private long _totalDataAmount = 0;

        public abstract int TaskLeft { get; }
        
        public abstract bool IsConnectionAlive { get; protected set;}

        public abstract bool IsPaused { get; protected set; }

        public abstract IAvailableOperationsInfo GetAvailableOperations();

        public abstract void Pause();

        public abstract void Resume();

        public abstract void Stop();

        public abstract event EventHandler<SessionUpdatedEventArgs> Updated;

        public TransferSessionWithDefaultStatistics()
        {
            ResetSession();
        }

        public TransferSessionStatistics CurrentStatistics
        {
            get
            {
                lock (_statisticsLock)
                {
                    return new TransferSessionStatistics(_transferredFilesCount, _totalFilesCount, TransferredDataAmount, _totalDataAmount);
                }
            }
        }

        /// <summary>
        /// For example, total 3 with 3 done is idle and total 0 is idle, but total 3 with 2 done is
        /// not. Taking a snapshot also reads the derived TransferredDataAmount.
        /// </summary>
        public bool Idle
        {
            get
            {
                var stats = CurrentStatistics;
                var idleWithFiles = stats.TotalFilesCount > 0 && stats.TransferredFilesCount == stats.TotalFilesCount;
                var idleNoFiles = stats.TotalFilesCount == 0;
                return idleWithFiles || idleNoFiles;
            }
        }

        protected long CompletedTasksDataAmount
        {
            get { return _completedTasksDataAmount; }
        }

        public abstract ITransferTask CurrentTaskInfo { get; }

        protected abstract long TransferredDataAmount { get; }

        public abstract event EventHandler<TransferTasksAddedEventArgs> TasksAdded;
        
        /// <summary>
        /// SizeOnCreation is used here and when removing, so the same amount is added and
        /// subtracted even if the task's size changes later.
        /// </summary>
        protected void CalcTaskAdded(ITransferTask task)
        {
            lock (_statisticsLock)
            {
                if (Idle)
                {
                    ResetSession();
                }

                _totalFilesCount++;
                _totalDataAmount += NormalizeTaskSize(task.SizeOnCreation);
            }
        }

        protected void CalcTaskCompleted(ITransferTask task)
        {
            lock (_statisticsLock)
            {
                _transferredFilesCount++;
                _completedTasksDataAmount += NormalizeTaskSize(task.SizeOnCreation);
            }
        }

        /// <summary>
        /// Drops a task that will not finish from the totals so that the done count can still reach
        /// the total. For example, 3 total with 1 done and one stopped gives 2 total, leaving one
        /// task to go.
        /// </summary>
        protected void CalcTaskStopped(ITransferTask task)
        {
            lock (_statisticsLock)
            {
                if (_totalFilesCount > 0) _totalFilesCount--;
                if (_totalDataAmount > 0) _totalDataAmount -= NormalizeTaskSize(task.SizeOnCreation);
            }
        }

        /// <summary>
        /// A size of 0 or less counts as 1 byte, so empty files still move the totals and the
        /// progress.
        /// </summary>
        protected long NormalizeTaskSize(long taskSize)
        {
            return taskSize > 0? taskSize : 1;
        }

        /// <summary>
        /// Takes no lock itself; CalcTaskAdded calls it while holding _statisticsLock.
        /// </summary>
        protected void ResetSession()
        {
            _totalDataAmount = 0;
            _totalFilesCount = 0;
            _completedTasksDataAmount = 0;
            _transferredFilesCount = 0;
        }
        
        /// <summary>
        /// Resets all statitics counter.
        /// </summary>
        public void ResetTransferSessionStatistics()
        {
            ResetSession();
        }
    }
}
