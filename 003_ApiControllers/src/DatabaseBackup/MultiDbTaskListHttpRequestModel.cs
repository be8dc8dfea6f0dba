/*
 * Carries the task Guids from a request and resolves each one to its local numeric id through the
 * mapper, awaiting one lookup at a time and keeping the input order.
 */
using CoreStructure.MultiDatabaseBackup;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApiControllers.DatabaseBackup
{
    public class MultiDbTaskListHttpRequestModel
    {
        public List<Guid> TaskIds { get; set; }
        public async Task<List<long>> GetLocalTaskIds(IMultiDbTaskGuidMapper mapper)
        {
            // Capacity is preset to the Guid count; a null TaskIds list throws here.
            List<long> localTaskIds = new List<long>(TaskIds.Count);
            foreach (Guid guid in TaskIds)
            {
                long localId = await mapper.GetTaskLocalId(guid);
                localTaskIds.Add(localId);
            }

            return localTaskIds;
        }
    }
}
