/*
 * First version of adding a synchronization root. It carries a file id and user SID, passes a null
 * schedule name to the base and leaves reading to it.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages
{
    public class AddSynchronizationRootPackageV1 : AddSynchronizationRootPackage
    {
        public AddSynchronizationRootPackageV1(RawPackage package)
            : base(PackageTypes.AddSynchronizationRootPackageV1, package)
        {
        }

        public AddSynchronizationRootPackageV1(long fileId, string userSid)
            : base(PackageTypes.AddSynchronizationRootPackageV1, fileId, userSid, null)
        {
        }
    }
}
