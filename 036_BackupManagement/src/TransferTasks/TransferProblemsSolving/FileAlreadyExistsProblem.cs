/*
 * Counts already-exists failures: ShouldRetry stays true until Report has been called twice, then
 * stays false.
 */
namespace BackupManagement.TransferTasks.TransferProblemsSolving {
    internal class FileAlreadyExistsProblem {
        private int _alreadyExistsTries = 2;

        public void Report() {
            if (_alreadyExistsTries > 0)
                _alreadyExistsTries--;
        }

        public bool ShouldRetry() {
            return _alreadyExistsTries != 0;
        }
    } 
}
