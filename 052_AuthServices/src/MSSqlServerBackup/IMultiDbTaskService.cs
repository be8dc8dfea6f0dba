using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using ApiControllers;
using SynchDb.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MSSqlServerBackup
{
    public interface IMultiDbTaskService
    {
        void AssignDatabasesToMultiDbTask(long id, MoveDatabaseToMultiDbTaskAPIModel request);

        MultiDbTask AddMultiTask(AddMultiDbTaskAPIModel request);
        void UpdateMultiTask(long multiDbTaskKey, AddMultiDbTaskAPIModel request);

        void DeleteMultiTask(long multiDbTaskLocalId);
        void Activate(long multiDbBackupRemoteId);
        void Dectivate(long multiDbBackupRemoteId);
        
        Task RunMultiDbBackup(long multiDbBackupRemoteId);
        void Cancel(long multiDbBackupRemoteId);
        IList<MultiDbTaskInformation> GetMultiDbTasks(IList<long> taskIds);
    }
}
