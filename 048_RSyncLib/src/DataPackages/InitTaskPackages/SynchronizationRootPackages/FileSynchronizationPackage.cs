/*
 * Base for synchronization packages that add a user SID string after the fields handled by
 * SingleFileOperationPackage. The SID is read after the base fields and written after them, in the
 * same order.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages
{
    public abstract class FileSynchronizationPackage : SingleFileOperationPackage
    {
        private string _userSid;

        public FileSynchronizationPackage(PackageTypes type, RawPackage package)
            : base(type, package)
        {
            _userSid = package.ReadString();
        }

        public FileSynchronizationPackage(PackageTypes type, long fileId, string userSid)
            : base(type, fileId)
        {
            _userSid = userSid;
        }

        public string UserSid
        {
            get { return _userSid; }
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage rawPackage = base.GetRawPackage();
            rawPackage.WriteString(_userSid);
            return rawPackage;
        }
    }
}
