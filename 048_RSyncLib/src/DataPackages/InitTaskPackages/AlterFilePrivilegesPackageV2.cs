/*
 * Extends the file-privileges package with a recursive flag, written as one bool after all base
 * fields. The reading constructor takes it from the same position.
 */
namespace RSyncLib.DataPackages.InitTaskPackages
{
    public class AlterFilePrivilegesPackageV2 : AlterFilePrivilegesPackage
    {
        public AlterFilePrivilegesPackageV2(RawPackage package)
            : base(PackageTypes.AlterFilePrivilegesV2, package)
        {
            // Runs after the base constructor has consumed its fields, so the next value is the
            // recursive flag.
            Recursive = package.ReadBool();
        }

        public AlterFilePrivilegesPackageV2(long fileId, string groupName, bool groupRead, bool groupWrite, bool othersRead, bool othersWrite, bool recursive)
            : base(PackageTypes.AlterFilePrivilegesV2, fileId, groupName, groupRead, groupWrite, othersRead, othersWrite, recursive)
        {
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage rp = base.GetRawPackage();
            rp.WriteBool(Recursive);
            return rp;
        }
    }
}
