/*
 * Lock request of type LockFilePackage whose whole payload is one Int64 file id, read by the raw
 * constructor and written by GetRawPackage.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.FileLock
{
    public class LockFilePackage : DataPackage
    {
        private readonly long _fileId;

        public LockFilePackage(RawPackage package)
            : base(PackageTypes.LockFilePackage)
        {
            // The type is checked before anything is read, so a package of another type is
            // rejected without consuming its data.
            ThrowIfPackageTypeDiffers(package);
            _fileId = package.ReadInt64();
        }

        public LockFilePackage(long fileId)
            : base(PackageTypes.LockFilePackage)
        {
            _fileId = fileId;
        }

        public long FileId
        {
            get { return _fileId; }
        }

        internal override RawPackage GetRawPackage()
        {
            var rawPackage = new RawPackage((ushort)PackageType);
            rawPackage.WriteInt64(_fileId);
            return rawPackage;
        }
    }
}
