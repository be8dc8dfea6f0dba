/*
 * Request to remove a synchronization root. It carries the file id and user SID and relies on
 * FileSynchronizationPackage for all reading and writing.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages
{
    public class RemoveSynchronizationRootPackage : FileSynchronizationPackage
    {
        public RemoveSynchronizationRootPackage(RawPackage package) 
            : base(PackageTypes.RemoveSynchronizationRootPackage, package)
        {
        }

        public RemoveSynchronizationRootPackage(long fileId, string userSid)
            : base(PackageTypes.RemoveSynchronizationRootPackage, fileId, userSid)
        {
        }
    }
}
