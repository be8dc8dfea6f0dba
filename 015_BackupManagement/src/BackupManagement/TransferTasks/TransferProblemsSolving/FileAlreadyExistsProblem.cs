/*
 * Allows two reported already-exists failures: ShouldRetry turns false after the second Report,
 * and the counter never goes below zero.
 */
namespace BackupManagement.TransferTasks.TransferProblemsSolving
{
    class FileAlreadyExistsProblem
    {
        private int _alreadyExistsTries = 2;
        public void Report()
        {
            if (_alreadyExistsTries > 0)
            {
                _alreadyExistsTries--;
            }
        }
        public bool ShouldRetry()
        {
            return _alreadyExistsTries != 0;
        }
    }
}
