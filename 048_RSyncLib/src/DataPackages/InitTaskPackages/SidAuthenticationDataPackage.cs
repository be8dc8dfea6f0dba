/*
 * Extends AuthenticationDataPackage with a user Sid string, written and read after the user id
 * hash and password value. ProductAuthenticationDataPackage builds on it through the protected
 * constructors.
 */
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages.InitTaskPackages {
    public class SidAuthenticationDataPackage : AuthenticationDataPackage {
        private string _userSid;

        /// <summary>
        /// The type check and the parsing both happen in the AuthenticationDataPackage constructor,
        /// which calls the override below to fill _userSid.
        /// </summary>
        protected SidAuthenticationDataPackage(RawPackage package, PackageTypes packageType)
            : base(package,packageType) { }
        public SidAuthenticationDataPackage(RawPackage package) : base(package,PackageTypes.SidAuthorizationPackage) {}

        protected SidAuthenticationDataPackage(string userIdHash, string userPassword, string userSid, PackageTypes packageType)
            : base(userIdHash, userPassword, packageType) {
            _userSid = userSid;
        }

        public SidAuthenticationDataPackage(string userIdHash, string userPassword, string userSid)
            : this(userIdHash, userPassword, userSid,PackageTypes.SidAuthorizationPackage) { }

        protected override void parseRecievedData(RawPackage package) {
            base.parseRecievedData(package);
            _userSid = package.ReadString();
        }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = base.GetRawPackage();
            // Appended after the two base strings, matching the read order in parseRecievedData.
            rawPackage.WriteString(_userSid);

            return rawPackage;
        }

        public string UserSid { get { return _userSid; } }
    }
}
