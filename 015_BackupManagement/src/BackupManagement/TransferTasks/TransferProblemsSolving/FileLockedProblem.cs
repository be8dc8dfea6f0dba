/*
 * Tracks how long a file keeps being reported as locked, so that retrying stops after a 120-second
 * window. The window opens at the first Report and opens again whenever more than 30 seconds pass
 * between reports.
 */
using System;

namespace BackupManagement.TransferTasks.TransferProblemsSolving
{
    class FileLockedProblem
    {
        private DateTime _firstLockedExceptionTime = DateTime.MinValue;
        private DateTime _lastFileLockedExceptionCheck;
        public void Report()
        {
            if (_firstLockedExceptionTime == DateTime.MinValue)
                _firstLockedExceptionTime = DateTime.Now;
            if (_lastFileLockedExceptionCheck == DateTime.MinValue)
                _lastFileLockedExceptionCheck = DateTime.Now;
            // A gap of more than 30 seconds since the previous report restarts the window. For
            // example, reports at 0 s and 40 s make the window start again at 40 s.
            if (TimeElapsedFromLastFileLockedExceptionCheck > TimeSpan.FromSeconds(30))
            {
                _firstLockedExceptionTime = DateTime.Now;
            }
            _lastFileLockedExceptionCheck = DateTime.Now;
        }
        protected TimeSpan TimeElapsedFromLastFileLockedExceptionCheck
        {
            get { return DateTime.Now - _lastFileLockedExceptionCheck; }
        }
        protected TimeSpan FileLockedExceptionResetTimeout
        {
            get { return TimeSpan.FromSeconds(180); }
        }
        private TimeSpan TimeElapsedFromFirstFileLockedException
        {
            get { return DateTime.Now - _firstLockedExceptionTime; }
        }
        protected TimeSpan FileLockedExceptionTimeout
        {
            get { return TimeSpan.FromSeconds(120); }
        }
        /// <summary>
        /// True while fewer than 120 seconds have passed since the window start. Before any Report
        /// the start is DateTime.MinValue, so this returns false.
        /// </summary>
        public bool ShouldRetry()
        {
            return TimeElapsedFromFirstFileLockedException < FileLockedExceptionTimeout;
        }
    }
}
