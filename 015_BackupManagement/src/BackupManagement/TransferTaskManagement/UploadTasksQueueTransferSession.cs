using CoreStructure.TransferTasksManagement;
using Helpers;
using NLog;

namespace BackupManagement.TransferTaskManagement
{
    /// <summary>
    /// Queue session of the upload pools that TransferTasksManager spreads upload tasks over.
    /// </summary>
    public class UploadTasksQueueTransferSession : TasksQueueTransferSession
    {
        public UploadTasksQueueTransferSession(ILoggedUserContext context,
            ITransferSessionController controller,
            bool ignoreDuplicateTasks,
            ILogger logger)
            : base(context, controller, ignoreDuplicateTasks, logger)
        {
        }
    }
}
