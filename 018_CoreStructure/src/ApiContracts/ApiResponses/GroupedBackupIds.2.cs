using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;

namespace CoreStructure.ApiContracts.ApiResponses
{
    /// <summary>
    /// Database and file backup ids split into two groups.
    /// </summary>
    public class GroupedBackupIds
    {
        /// <summary>
        /// Keeps the given lists without copying them, so later changes by the caller show through.
        /// </summary>
        public GroupedBackupIds(List<Guid> databaseBackupIds, List<Guid> fileBackupIds)
        {
            DatabaseBackupIds = databaseBackupIds;
            FileBackupIds = fileBackupIds;
        }
        public IList<Guid> DatabaseBackupIds { get; }
        public IList<Guid> FileBackupIds { get; }
    }
}
