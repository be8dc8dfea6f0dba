/*
 * Carries a ComputerSID and a ProductCode as two length-prefixed strings, in that order. It
 * follows the same layout as AuthenticationDataPackage. Protected constructors serve subclasses
 * with their own package type, and a virtual parseRecievedData lets them read further fields.
 */
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages.InitTaskPackages {
    public class NaiveAuthenticationDataPackage : DataPackage {
        public string ComputerSID { get; private set; }
        public string ProductCode { get; private set; }

        /// <summary>
        /// Called from the constructors, so an override runs before any subclass constructor body
        /// and must read its extra fields after calling this one.
        /// </summary>
        protected virtual void parseRecievedData(RawPackage package) {
            ComputerSID = package.ReadString();
            ProductCode = package.ReadString();
        }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = new RawPackage((ushort)PackageType);
            rawPackage.WriteString(ComputerSID);
            rawPackage.WriteString(ProductCode);

            return rawPackage;
        }

        public NaiveAuthenticationDataPackage(RawPackage package)
            : base(PackageTypes.NaiveAuthenticationPackage) {
            ThrowIfPackageTypeDiffers(package);
            parseRecievedData(package);
        }

        protected NaiveAuthenticationDataPackage(RawPackage package, PackageTypes packageType)
            : base(packageType) {
            ThrowIfPackageTypeDiffers(package);
            parseRecievedData(package);
        }

        protected NaiveAuthenticationDataPackage(string computerSID, string productCode, PackageTypes packageType)
            : base(packageType) {
            ComputerSID = computerSID;
            ProductCode = productCode;
        }

        public NaiveAuthenticationDataPackage(string computerSID , string productCode) : base(PackageTypes.NaiveAuthenticationPackage) {
            ComputerSID = computerSID;
            ProductCode = productCode;
        }

    }
}
