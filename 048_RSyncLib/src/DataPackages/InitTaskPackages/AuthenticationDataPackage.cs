/*
 * Carries a user id hash and a password value as two length-prefixed strings, and is the base of
 * the Sid and product authentication packages. The protected constructors let subclasses use their
 * own package type. The virtual parseRecievedData lets them read extra fields after these two.
 */
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages.InitTaskPackages {
    public class AuthenticationDataPackage : DataPackage {

        public AuthenticationDataPackage(RawPackage package)
            : base(PackageTypes.AuthorizationPackage) {
            ThrowIfPackageTypeDiffers(package);
            parseRecievedData(package);
        }

        /// <summary>
        /// parseRecievedData is virtual and is called here, so a subclass override runs before the
        /// subclass constructor body; SidAuthenticationDataPackage relies on this to fill its extra
        /// field.
        /// </summary>
        protected AuthenticationDataPackage(RawPackage package , PackageTypes packageType) : base(packageType) {
            ThrowIfPackageTypeDiffers(package);
            parseRecievedData(package);
        }

        protected AuthenticationDataPackage(string userIdHash, string userPassword, PackageTypes packageType)
            : base(packageType) {
            UserIdHash = userIdHash;
            // The value is stored exactly as passed; no hashing happens here.
            UserPasswordHash = userPassword;
        }


        public AuthenticationDataPackage(string userIdHash, string userPassword) : base(PackageTypes.AuthorizationPackage) {
            UserIdHash = userIdHash;
            UserPasswordHash = userPassword;
        }

        public string UserIdHash { get; private set; }
        public string UserPasswordHash { get; private set; }

        protected virtual void parseRecievedData(RawPackage package) {
            UserIdHash = package.ReadString();
            UserPasswordHash = package.ReadString();
        }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = new RawPackage((ushort)PackageType);
            rawPackage.WriteString(UserIdHash);
            rawPackage.WriteString(UserPasswordHash);

            return rawPackage;
        }
    }
}
