/*
 * Second version of database-backup setup. It adds a schedule name read after all the base fields
 * and appended to the base output in GetRawPackage.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.SQLBackupPackages
{
    public class SetUpNewDatabaseBackupPackageV2 : SetUpNewDatabaseBackupPackage
    {
        private static PackageTypes packageType = PackageTypes.SetUpNewDatabaseBackupPackageV2;

        public SetUpNewDatabaseBackupPackageV2(string sid, string serverName, string databaseName, uint maxAmountOfBackups, string scheduleName)
            : base(PackageTypes.SetUpNewDatabaseBackupPackageV2, sid, serverName, databaseName, maxAmountOfBackups, scheduleName)
        {
        }

        public SetUpNewDatabaseBackupPackageV2(RawPackage package)
            : base(packageType, package)
        {
            // The schedule name is the last field in the package, so it can only be read once the
            // base constructor has consumed its fields.
            _scheduleName = package.ReadString();
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = base.GetRawPackage();
            result.WriteString(ScheduleName);
            return result;
        }
    }
}
