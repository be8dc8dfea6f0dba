using System;
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using GarraNia.Paths;

namespace HighLevel
{
    /// <summary>
    /// The file-system part of the queries facade. Handles on remote elements come from the remote
    /// cached file system, which is not part of this program's sources (no class implements
    /// IFileSystemHandle); the program's own callers use only the facade's backup-occurrence and
    /// network-limiter queries.
    /// </summary>
    public partial class UserQueriesFacade
    {
        public IFileSystemHandle ObtainFileSystemHandle(IBardVisualRemotePath remotePath, List<long> databaseIdPath = null)
        {
            throw new NotSupportedException("The remote cached file system is not part of this program: no handle can be obtained for " + remotePath);
        }
    }
}
