/*
 * Allows three reported hashsum mismatches: ShouldRetry turns false after the third Report, and
 * later reports leave the counter at zero.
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
            return _hashTries != 0;
        }
    }
}
