/*
 * Base for packages that name one file by an Int64 id. The subclass picks the tag, and the id is
 * the only payload field written here.
 */
namespace RSyncLib.DataPackages
{
    public abstract class SingleFileOperationPackage : DataPackage
    {
        private long _fileId;

        public SingleFileOperationPackage(PackageTypes type, RawPackage package) : base(type)
        {
            ThrowIfPackageTypeDiffers(package);
            // Derived types that add fields must read them after this base constructor has read
            // the id.
            _fileId = package.ReadInt64();
        }

        public SingleFileOperationPackage(PackageTypes type, long fileId) : base(type)
        {
            _fileId = fileId;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage rawPackage = new RawPackage((ushort)PackageType);
            rawPackage.WriteInt64(FileId);
            return rawPackage;
        }

        public long FileId => _fileId;
    }
}
