using System.Threading.Tasks;
using CoreStructure.TaskScheduler;
using CoreStructure.MultiTaskTransferInformation;

namespace CoreStructure.MultiTaskTransferInformation.Interface
{
    /// <summary>
    /// Starts, cancels and tracks multi-database backup runs, each keyed by the remote id of its
    /// task.
    /// </summary>
    public interface IMultiDatabaseBackupRunManager
    {
        /// <summary>
        /// Start a multi database task
        /// </summary>
        /// <param name="options">DBBackupOptions</param>
        /// <exception cref="MultiDbTaskAlreadyRunningException">Multi database task is already running</exception>
        /// <exception cref="MultiDbTaskNotFoundException">Multi database task not found in database</exception>
        Task StartMultiTask(long multiDbTaskRemoteId, DBBackupOptions options);

        /// <summary>
        /// Cancel particular multi-database backup
        /// </summary>
        /// <exception cref="MultiDbTaskNotFoundException">Multi database task not found in database</exception>
        void Cancel(long multiDbTaskRemoteId);

        /// <summary>
        /// Inform manager that multi-database task has finished
        /// </summary>
        void InformMultiDbTaskFinished(IMultiDbTaskRunner multiDbTaskRunner);
    }
}
