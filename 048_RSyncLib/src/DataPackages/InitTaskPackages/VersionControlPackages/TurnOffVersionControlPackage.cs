/*
 * Requests that file versioning be turned off for one file. It adds no fields, so its
 * GetRawPackage override returns the base package unchanged.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.VersionControlPackages
{
    public class TurnOffVersionControlPackage : SingleFileOperationPackage
    {
        public TurnOffVersionControlPackage(RawPackage package) 
            : base(PackageTypes.TurnOffFileVersioningPackage, package)
        {
        }

        public TurnOffVersionControlPackage(long fileId) 
            : base(PackageTypes.TurnOffFileVersioningPackage, fileId)
        {
        }

        internal override RawPackage GetRawPackage()
        {
            return base.GetRawPackage();
        }
    }
}
