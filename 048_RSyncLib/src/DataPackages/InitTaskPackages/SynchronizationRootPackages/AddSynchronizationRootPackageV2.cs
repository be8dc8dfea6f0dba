/*
 * Second version of adding a synchronization root. It adds a schedule name after all base fields,
 * both when reading and when writing.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages
{
    public class AddSynchronizationRootPackageV2 : AddSynchronizationRootPackage
    {
        public AddSynchronizationRootPackageV2(RawPackage package)
            : base(PackageTypes.AddSynchronizationRootPackageV2, package)
        {
            // The schedule name is the last field, so it is read only after the base constructor
            // has consumed the file id and SID.
            ScheduleName = package.ReadString();
        }

        public AddSynchronizationRootPackageV2(long fileId, string userSid, string scheduleName)
            : base(PackageTypes.AddSynchronizationRootPackageV2, fileId, userSid, scheduleName)
        {
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage rawPackage = base.GetRawPackage();
            rawPackage.WriteString(ScheduleName);
            return rawPackage;
        }
    }
}
