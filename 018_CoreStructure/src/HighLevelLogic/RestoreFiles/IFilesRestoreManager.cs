/*
 * Starts a files restore task and returns its Guid, which single cancellation takes; all restore
 * tasks can also be cancelled together.
 */
using CoreStructure.ApiContracts.ApiRequests;
using System;
using System.Threading.Tasks;

namespace CoreStructure.HighLevelLogic.RestoreFiles
{
    public interface IFilesRestoreManager
    {
        Task<Guid> RunRestoreFilesTask(FilesRestoreRequest restoreRequest);

        bool CancelRestoreFilesTask(Guid restoreGuid);

        void CancelAllRestoreTask();
    }
}
