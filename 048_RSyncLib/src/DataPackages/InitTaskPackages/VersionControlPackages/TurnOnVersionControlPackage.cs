/*
 * Requests that file versioning be turned on for one file. It adds no fields, so its GetRawPackage
 * override returns the base package unchanged.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.VersionControlPackages
{
    public class TurnOnVersionControlPackage : SingleFileOperationPackage
    {
        public TurnOnVersionControlPackage(RawPackage package) 
            : base(PackageTypes.TurnOnFileVersioningPackage, package)
        {
        }

        public TurnOnVersionControlPackage(long fileId) 
            : base(PackageTypes.TurnOnFileVersioningPackage, fileId)
        {
        }

        internal override RawPackage GetRawPackage()
        {
            return base.GetRawPackage();
        }
    }
}
