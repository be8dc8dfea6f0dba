/*
 * Version 1 of the alter-file-privileges package, which carries no recursive flag: a package read
 * from raw data gets Recursive false, and a built one passes false to the base.
 */
namespace RSyncLib.DataPackages.InitTaskPackages
{
    public class AlterFilePrivilegesPackageV1 : AlterFilePrivilegesPackage
    {
        public AlterFilePrivilegesPackageV1(RawPackage package) : base(PackageTypes.AlterFilePrivileges, package)
        {
            Recursive = false;
        }
        public AlterFilePrivilegesPackageV1(long fileId, string groupName, bool groupRead, bool groupWrite, bool othersRead, bool othersWrite)
            : base(PackageTypes.AlterFilePrivileges, fileId, groupName, groupRead, groupWrite, othersRead, othersWrite, false)
        {
        }
    }
}
