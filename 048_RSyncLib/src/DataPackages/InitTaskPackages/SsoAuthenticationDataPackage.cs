/*
 * Carries five strings, UserName, Passphrase, UserSid, ProductCode and SessionToken, each as a
 * length-prefixed UTF-8 value, after a type check on receipt.
 */
namespace RSyncLib.DataPackages.InitTaskPackages {

    public class SsoAuthenticationDataPackage : DataPackage {
        public string ProductCode { get; private set; }
        public string UserName { get; private set; }
        public string Passphrase { get; private set; }
        public string UserSid { get; private set; }
        public string SessionToken { get; private set; }

        public SsoAuthenticationDataPackage(RawPackage rawPackage)
            : base(PackageTypes.SsoAuthenticationPackage) {
            ThrowIfPackageTypeDiffers(rawPackage);
            // The wire order here (UserName, Passphrase, UserSid, ProductCode, SessionToken)
            // differs from the order the properties are declared in. This constructor and
            // GetRawPackage must keep it the same.
            UserName = rawPackage.ReadString();
            Passphrase = rawPackage.ReadString();
            UserSid = rawPackage.ReadString();
            ProductCode = rawPackage.ReadString();
            SessionToken = rawPackage.ReadString();
        }

        public SsoAuthenticationDataPackage(string userName, string passphrase, string userSid, string productCode, string token) : base(PackageTypes.SsoAuthenticationPackage) {
            UserName = userName;
            Passphrase = passphrase;
            UserSid = userSid;
            ProductCode = productCode;
            SessionToken = token;
        }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = new RawPackage((ushort)PackageType);
            // Any null field makes Encoding.GetBytes throw ArgumentNullException; no defaults are
            // substituted.
            rawPackage.WriteString(UserName);
            rawPackage.WriteString(Passphrase);
            rawPackage.WriteString(UserSid);
            rawPackage.WriteString(ProductCode);
            rawPackage.WriteString(SessionToken);

            return rawPackage;
        }
    }
}
