/*
 * Answers whether any transfer group reported by IUploadTasksStatistics is still unfinished,
 * judged only by its status.
 */
using TransferGroupsComponents;
using CoreStructure.HighLevelLogic;
using CoreStructure.TransferTasksManagement;

namespace HighLevel.Managers
{
    public class TransferGroupsChecker : ITransferGroupsChecker
    {
        private readonly IUploadTasksStatistics _transferGroupsManager;

        public TransferGroupsChecker(IUploadTasksStatistics transferGroupsManager)
        {
            _transferGroupsManager = transferGroupsManager;
        }
        public bool AnyPendingTransfers()
        {
            foreach (var groupKvp in _transferGroupsManager.GetAllTransferGroups())
            {
                var group = groupKvp.Value;
                // Any status other than Passed counts as pending, so the loop stops at the first
                // such group; having no groups yields false.
                if (group.Status != TransferGroupStatus.Passed)
                    return true;
            }
            return false;
        }
    }
}
