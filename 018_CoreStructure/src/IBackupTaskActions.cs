/*
 * Runs any needed action for a backup process key and returns its cancellation token.
 */
using System.Threading;

namespace CoreStructure
{
    public interface IBackupTaskActions
    {
        void PerformBackupTaskActionIfNeeded(string backupProcessKey);

        CancellationToken GetCancellationToken(string key);
    }
}
