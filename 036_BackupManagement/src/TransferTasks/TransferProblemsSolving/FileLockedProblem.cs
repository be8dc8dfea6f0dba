/*
 * Tracks how long a file keeps failing as locked. Report marks the start of a run of failures and
 * restarts that run when more than 30 seconds have passed since the previous report. ShouldRetry
 * then stays true for 120 seconds from the run's start. Before any Report, the start is
 * DateTime.MinValue, so ShouldRetry returns false.
 */
using System;

namespace BackupManagement.TransferTasks.TransferProblemsSolving {
    internal class FileLockedProblem {
        private DateTime _firstLockedExceptionTime = DateTime.MinValue;
        private DateTime _lastFileLockedExceptionCheck;
        
        public void Report() {
            if (_firstLockedExceptionTime == DateTime.MinValue)
                _firstLockedExceptionTime = DateTime.Now;

            if (_lastFileLockedExceptionCheck == DateTime.MinValue)
                _lastFileLockedExceptionCheck = DateTime.Now;

            if (TimeElapsedFromLastFileLockedExceptionCheck > TimeSpan.FromSeconds(30))
                _firstLockedExceptionTime = DateTime.Now;

            _lastFileLockedExceptionCheck = DateTime.Now;
        }

        protected TimeSpan TimeElapsedFromLastFileLockedExceptionCheck => 
            DateTime.Now - _lastFileLockedExceptionCheck;

        protected TimeSpan FileLockedExceptionResetTimeout => TimeSpan.FromSeconds(180);

        private TimeSpan TimeElapsedFromFirstFileLockedException => 
            DateTime.Now - _firstLockedExceptionTime;

        protected TimeSpan FileLockedExceptionTimeout => TimeSpan.FromSeconds(120);

        public bool ShouldRetry() {
            return TimeElapsedFromFirstFileLockedException < FileLockedExceptionTimeout;
        }

    }
}
