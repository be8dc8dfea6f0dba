/*
 * Holds two separate lists of backup GUIDs. The fields are readonly, but the lists themselves can
 * still be changed.
 */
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
        /// Both lists are copied.
        /// </summary>
        public GroupedBackupIds(IList<Guid> backupIds, IList<Guid> remoteFileBackupIds)
        {
            // ToList throws if either argument is null.
            MultiDbBackupApiIds = backupIds.ToList();
            RemoteFileBackupIds = remoteFileBackupIds.ToList();
        }
    }
}
