using System;
using System.Collections.Generic;
using System.Linq;

namespace CoreStructure.ApiContracts.ApiResponses
{
    public partial class GroupedBackupIds
    {
        public readonly List<Guid> MultiDbBackupApiIds;
        public readonly List<Guid> RemoteFileBackupIds;

        /// <summary>
        /// Both lists are copied. The second parameter is named as local ids but fills
        /// RemoteFileBackupIds.
        /// </summary>
        public GroupedBackupIds(IList<Guid> backupIds, IList<Guid> localFileBackupIds)
        {
            MultiDbBackupApiIds = backupIds.ToList();
            RemoteFileBackupIds = localFileBackupIds.ToList();
        }
    }
}
