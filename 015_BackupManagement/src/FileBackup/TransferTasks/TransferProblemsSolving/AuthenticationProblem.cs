/*
 * Grants up to ten retries: each Report uses one, and ShouldRetry waits a second before answering
 * while any remain.
 */
using System.Threading;

namespace FileBackup.TransferTasks.TransferProblemsSolving
{
    public class AuthenticationProblem
    {
        private int _alreadyExistsTries = 10;

        public void Report()
        {
            if (_alreadyExistsTries > 0)
                _alreadyExistsTries--;
        }

        public bool ShouldRetry()
        {
            if (_alreadyExistsTries <= 0) return false;
            // Once Report has run ten times, ShouldRetry returns false at once without sleeping.
            Thread.Sleep(1000);
            return _alreadyExistsTries > 0;
        }
    }
}
