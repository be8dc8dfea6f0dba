/*
 * Carries a Sid and a computer name as two length-prefixed UTF-8 strings, read and written in that
 * order with Sid first; the RawPackage constructor checks the package type before reading.
 */
namespace RSyncLib.DataPackages.InitTaskPackages {
    public class ChangeComputerNamePackage : DataPackage {
        private string _sid;
        private string _computerName;

        public string Sid { get { return _sid; } }
        public string ComputerName { get { return _computerName; } }

        public ChangeComputerNamePackage(RawPackage package)
            : base(PackageTypes.ChangeComputerNamePackage) {
            ThrowIfPackageTypeDiffers(package);
            _sid = package.ReadString();
            _computerName = package.ReadString();
        }

        public ChangeComputerNamePackage(string sid, string computerName)
            : base(PackageTypes.ChangeComputerNamePackage) {
            _sid = sid;
            _computerName = computerName;
        }

        /// <summary>
        /// A null Sid or name makes Encoding.GetBytes throw ArgumentNullException inside
        /// WriteString.
        /// </summary>
        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = new RawPackage((ushort)PackageType);
            rawPackage.WriteString(_sid);
            rawPackage.WriteString(_computerName);

            return rawPackage;
        }
    }
}
