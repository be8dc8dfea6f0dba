/*
 * First version of database-backup setup. It sends an empty schedule name to the base and leaves
 * all reading and writing to SetUpNewDatabaseBackupPackage.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.SQLBackupPackages
{
    public class SetUpNewDatabaseBackupPackageV1 : SetUpNewDatabaseBackupPackage
    {
        private static PackageTypes packageType = PackageTypes.SetUpNewDatabaseBackupPackage;

        /// <summary>
        /// Version 1 has no schedule field on the wire, so an empty name is supplied instead.
        /// </summary>
        public SetUpNewDatabaseBackupPackageV1(string sid, string serverName, string databaseName, uint maxAmountOfBackups)
            : base(packageType, sid, serverName, databaseName, maxAmountOfBackups, string.Empty)
        {
        }

        public SetUpNewDatabaseBackupPackageV1(RawPackage package)
            : base(packageType, package)
        {
        }
    }
}
