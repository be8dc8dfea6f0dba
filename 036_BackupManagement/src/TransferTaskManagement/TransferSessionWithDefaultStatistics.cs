/*
 * Keeps running counters for a transfer session and derives the session's statistics and idleness
 * from them. The counters are files announced, bytes announced, files finished and bytes of
 * finished tasks. Subclasses call CalcTaskAdded, CalcTaskCompleted and CalcTaskStopped as tasks
 * move through their lifecycle. They also supply TransferredDataAmount, which
 * TasksQueueTransferSession builds from CompletedTasksDataAmount plus the running task's bytes.
 * Counter updates and snapshots share one lock, and adding a task to an idle session first resets
 * all counters so a new batch starts from zero.
 */
using CoreStructure.TransferTasksManagement;

namespace BackupManagement.TransferTaskManagement
{
    public abstract class TransferSessionWithDefaultStatistics : System.MarshalByRefObject, ITransferSession
    {
        private long _completedTasksDataAmount;
        private int _transferredFilesCount;
        private int _totalFilesCount;
        private long _totalDataAmount;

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
                    // TransferredDataAmount is read from the subclass while this lock is held, so
                    // any lock that getter takes is nested inside this one.
                    return new TransferSessionStatistics(
                        _transferredFilesCount,
                        _totalFilesCount, 
                        TransferredDataAmount, 
                        _totalDataAmount);
                }
            }
        }

        public bool Idle
        {
            get
            {
                TransferSessionStatistics stats = this.CurrentStatistics;

                // The session is idle when nothing was announced or every announced file is done.
                // For example, 3 of 3 is idle and 2 of 3 is not.
                return (stats.TotalFilesCount > 0 
                    && stats.TransferredFilesCount == stats.TotalFilesCount) 
                    || stats.TotalFilesCount == 0;
            }
        }

        public abstract int TaskLeft { get; }
        public abstract bool IsConnectionAlive { get; protected set; }

        public abstract bool IsPaused { get; protected set; }

        public abstract IAvailableOperationsInfo GetAvailableOperations();

        public abstract void Pause();
        public abstract void Resume();
        public abstract void Stop();

        public abstract event System.EventHandler<SessionUpdatedEventArgs> Updated;

        public abstract ITransferTask CurrentTaskInfo { get; }

        /// <summary>
        /// This property is read without _statisticsLock.
        /// </summary>
        protected long CompletedTasksDataAmount
        {
            get
            {
                return _completedTasksDataAmount;
            }
        }

        protected abstract long TransferredDataAmount { get; }

        public abstract event System.EventHandler<TransferTasksAddedEventArgs> TasksAdded;

        protected void CalcTaskAdded(ITransferTask task)
        {
            lock (_statisticsLock)
            {
                // Idle takes _statisticsLock again, and Monitor locks are reentrant, so this
                // nested acquire does not block. Because of the reset, a session that finished 5
                // of 5 files reports 0 of 1 after the next add rather than 5 of 6.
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

        protected void CalcTaskStopped(ITransferTask task)
        {
            lock (_statisticsLock)
            {
                // The file count is never taken below zero, for example when a task stops after
                // the counters were reset.
                if (_totalFilesCount > 0)
                {
                    _totalFilesCount--;
                }

                if (_totalDataAmount > 0)
                {
                    _totalDataAmount -= NormalizeTaskSize(task.SizeOnCreation);
                }
            }
        }

        protected long NormalizeTaskSize(long taskSize)
        {
            // A size of zero or below counts as one byte, so tasks of empty or unknown size still
            // weigh in the totals. For example, -1 becomes 1 and 500 stays 500.
            if (taskSize <= 0)
            {
                return 1;
            }

            return taskSize;
        }

        /// <summary>
        /// This method takes no lock itself. CalcTaskAdded calls it while already holding
        /// _statisticsLock.
        /// </summary>
        protected void ResetSession()
        {
            _totalDataAmount = 0;
            _totalFilesCount = 0;
            _completedTasksDataAmount = 0;
            _transferredFilesCount = 0;
        }

        public void ResetTransferSessionStatistics()
        {
            this.ResetSession();
        }

        /// <summary>
        /// Guards the four counters together, so CurrentStatistics reads them as one set relative
        /// to the Calc methods.
        /// </summary>
        private readonly object _statisticsLock = new object();
    }
}
