/*
 * Carries one session id string, checked against the package type on receipt and written as the
 * only payload field.
 */
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages.InitTaskPackages {

    public class SessionAuthenticationDataPackage : DataPackage {
        public SessionAuthenticationDataPackage(RawPackage package)
            : base(PackageTypes.SessionAuthenticationPackage) {
            ThrowIfPackageTypeDiffers(package);
            parseRecievedData(package);
        }

        public SessionAuthenticationDataPackage(string sessionId) : base(PackageTypes.SessionAuthenticationPackage) {
            SessionId = sessionId;
        }

        public string SessionId { get; private set; }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = new RawPackage((ushort)PackageType);
            rawPackage.WriteString(SessionId);

            return rawPackage;
        }

        /// <summary>
        /// Private and not virtual, unlike the parse methods of the other authentication packages,
        /// so no subclass can extend the payload through it.
        /// </summary>
        void parseRecievedData(RawPackage package) {
            SessionId = package.ReadString();
        }
    }
}
