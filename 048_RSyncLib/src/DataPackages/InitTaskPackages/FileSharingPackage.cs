/*
 * Models file-sharing requests as single-file packages. FileSharingWithUserPackage appends a user
 * login after the base data, and ShareFileWithUserPackage appends read and write flags after that.
 * The two unshare packages add nothing beyond their base type. Each reading constructor consumes
 * its fields only after its base has, matching the order GetRawPackage writes them.
 */
namespace RSyncLib.DataPackages.InitTaskPackages
{
    public abstract class FileSharingPackage : SingleFileOperationPackage
    {
        public FileSharingPackage(PackageTypes type, RawPackage package)
            : base(type, package)
        {
        }

        public FileSharingPackage(PackageTypes type, long fileId)
            : base(type, fileId)
        {
        }
    }

    public abstract class FileSharingWithUserPackage : FileSharingPackage
    {
        private string _userLogin;

        public FileSharingWithUserPackage(PackageTypes type, RawPackage package)
            : base(type, package)
        {
            // The login follows the base fields, so it can only be read once the base constructor
            // has finished.
            _userLogin = package.ReadString();
        }

        public FileSharingWithUserPackage(PackageTypes type, long fileId, string userLogin)
            : base(type, fileId)
        {
            _userLogin = userLogin;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage rp = base.GetRawPackage();
            rp.WriteString(_userLogin);
            return rp;
        }

        public string UserLogin { get { return _userLogin; } }
    }

    public class ShareFileWithUserPackage : FileSharingWithUserPackage
    {
        private bool _readPrivilege;
        private bool _writePrivilege;

        public ShareFileWithUserPackage(RawPackage package)
            : base(PackageTypes.ShareFileWithUserPackage, package)
        {
            // Read flag, then write flag: the same order GetRawPackage emits them. Swapping either
            // side would swap the privileges.
            _readPrivilege = package.ReadBool();
            _writePrivilege = package.ReadBool();
        }

        public ShareFileWithUserPackage(long fileId, string userLogin, bool readPrivilege, bool writePrivilege)
            : base(PackageTypes.ShareFileWithUserPackage, fileId, userLogin)
        {
            _readPrivilege = readPrivilege;
            _writePrivilege = writePrivilege;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage rp = base.GetRawPackage();
            rp.WriteBool(_readPrivilege);
            rp.WriteBool(_writePrivilege);
            return rp;
        }

        public bool ReadPrivilege { get { return _readPrivilege; } }
        
        public bool WritePrivilege { get { return _writePrivilege; } }
    }

    /// <summary>
    /// Carries no user login; only the package type and the base file data identify the request.
    /// </summary>
    public class UnshareFileWithAllUsersPackage : FileSharingPackage
    {
        public UnshareFileWithAllUsersPackage(RawPackage package)
            : base(PackageTypes.UnshareFileWithAllUsersPackage, package)
        {
        }

        public UnshareFileWithAllUsersPackage(long fileId)
            : base(PackageTypes.UnshareFileWithAllUsersPackage, fileId)
        {
        }
    }

    public class UnshareFileWithUserPackage : FileSharingWithUserPackage
    {
        /// <summary>
        /// Shares the login layout with ShareFileWithUserPackage but has no privilege flags after
        /// it.
        /// </summary>
        public UnshareFileWithUserPackage(RawPackage package)
            : base(PackageTypes.UnshareFileWithUserPackage, package)
        {
        }

        public UnshareFileWithUserPackage(long fileId, string userLogin)
            : base(PackageTypes.UnshareFileWithUserPackage, fileId, userLogin)
        {
        }
    }
}
