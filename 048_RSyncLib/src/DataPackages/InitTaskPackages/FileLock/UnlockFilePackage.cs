/*
 * Unlock request of type UnlockFilePackage whose whole payload is one Int64 file id, read by the
 * raw constructor and written by GetRawPackage.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.FileLock
{
    public class UnlockFilePackage : DataPackage
    {
        private readonly long _fileId;

        public UnlockFilePackage(RawPackage package)
            : base(PackageTypes.UnlockFilePackage)
        {
            // The type is checked before anything is read, so a package of another type is
            // rejected without consuming its data.
            ThrowIfPackageTypeDiffers(package);
            _fileId = package.ReadInt64();
        }

        public UnlockFilePackage(long fileId)
            : base(PackageTypes.UnlockFilePackage)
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
