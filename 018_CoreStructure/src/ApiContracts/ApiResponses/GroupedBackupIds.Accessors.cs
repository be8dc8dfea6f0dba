/*
 * Exposes the grouped id lists under database and file names by forwarding to MultiDbBackupApiIds
 * and RemoteFileBackupIds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;

namespace CoreStructure.ApiContracts.ApiResponses
{
    public partial class GroupedBackupIds
    {
        public IList<Guid> DatabaseBackupIds => MultiDbBackupApiIds;
        public IList<Guid> FileBackupIds => RemoteFileBackupIds;
    }
}
