/*
 * Counts down three retries for a hash mismatch. Each Report spends one, and ShouldRetry becomes
 * false after the third Report.
 */
namespace BackupManagement.TransferTasks.TransferProblemsSolving
{
    class HashsumIncosistentProblem
    {
        private int _hashTries = 3;

        public void Report()
        {
            if (_hashTries > 0)
            {
                _hashTries--;
            }
        }

        public bool ShouldRetry()
        {
            return (_hashTries != 0);
        }
    }
}
