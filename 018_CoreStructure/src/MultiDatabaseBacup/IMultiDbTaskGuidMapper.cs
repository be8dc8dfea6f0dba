using System;
using System.Threading.Tasks;

namespace CoreStructure.MultiDatabaseBacup
{
    /// <summary>
    /// Maps the Guid a multi-database task is known by to the local numeric id of that task.
    /// </summary>
    public interface IMultiDbTaskGuidMapper
    {
        /// <summary>
        /// Get local multi database task id
        /// </summary>
        /// <param name="taskGuid">Multi database task id</param>
        Task<long> GetTaskLocalId(Guid taskGuid);
    }
}
