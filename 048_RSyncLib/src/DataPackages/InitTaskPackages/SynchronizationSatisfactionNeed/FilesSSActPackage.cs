/*
 * Abstract step between FilesSSNBasePackage and the numbered file act packages. Both constructors
 * forward unchanged, leaving each version to decide which extra fields follow the file ID.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed
{
    public abstract class FilesSSActPackage : FilesSSNBasePackage
    {
        public FilesSSActPackage(PackageTypes packageType, RawPackage package) : base(packageType, package) { }

        public FilesSSActPackage(PackageTypes packageType, Guid ssnGuid, long fileId, byte detailedState, Guid? occurrenceId = null)
            : base(packageType, ssnGuid, fileId, detailedState, occurrenceId) { }
    }
}
