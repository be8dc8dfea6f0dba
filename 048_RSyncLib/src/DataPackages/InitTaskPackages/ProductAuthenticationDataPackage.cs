/*
 * Adds a ProductCode string to SidAuthenticationDataPackage, so the payload is user id hash,
 * password value, user Sid, then product code.
 */
namespace RSyncLib.DataPackages.InitTaskPackages {

    public class ProductAuthenticationDataPackage : SidAuthenticationDataPackage {
        public ProductAuthenticationDataPackage(RawPackage rawPackage)
            : base(rawPackage, PackageTypes.ProductAuthorizationPackage) {
        }

        public ProductAuthenticationDataPackage(string userIdHash, string userPassword, string userSid, string productCode):base(userIdHash, userPassword, userSid, PackageTypes.ProductAuthorizationPackage){
            ProductCode = productCode;
        }

        /// <summary>
        /// Runs from AuthenticationDataPackage's constructor, so ProductCode is set during base
        /// construction. The base fields must be read first to keep the wire order.
        /// </summary>
        protected override void parseRecievedData(RawPackage package) {
            base.parseRecievedData(package);
            ProductCode = package.ReadString();
        }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = base.GetRawPackage();
            rawPackage.WriteString(ProductCode);

            return rawPackage;
        }

        public string ProductCode { get; private set; }
    }
}
