/*
 * API request body that names a multi-database task and lists the database backup ids it groups.
 */
using System.Collections.Generic;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class AddMultiDbTaskRequest
    {
        public string Name { get; set; }

        public List<long> DatabaseBackupIds { get; set; }
    }
}
