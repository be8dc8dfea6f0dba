/*
 * Request to migrate a synchronization root, sent with the MigrateSynchronizationRootHandler type.
 * The payload is the schedule name followed by the remote path, and the raw constructor checks the
 * type before reading either.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages
{
    public class MigrateSynchronizationRootPackage : DataPackage
    {
        private string _schdeuldeName;
        private string _remotePath;

        public MigrateSynchronizationRootPackage(RawPackage package)
            : base(PackageTypes.MigrateSynchronizationRootHandler)
        {
            ThrowIfPackageTypeDiffers(package);

            _schdeuldeName = package.ReadString();
            _remotePath = package.ReadString();
        }

        /// <summary>
        /// The arguments come in the order remote path, then schedule name, but the wire order is
        /// schedule name, then remote path; GetRawPackage and the reading constructor both keep the
        /// wire order.
        /// </summary>
        public MigrateSynchronizationRootPackage(string remotePath, string scheduleName)
            : base(PackageTypes.MigrateSynchronizationRootHandler)
        {
            _schdeuldeName = scheduleName;
            _remotePath = remotePath;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = new RawPackage((ushort)PackageType);

            result.WriteString(_schdeuldeName);
            result.WriteString(_remotePath);

            return result;
        }

        public string SchdeuldeName
        {
            get { return _schdeuldeName; }
        }

        public string RemotePath
        {
            get { return _remotePath; }
        }
    }
}
