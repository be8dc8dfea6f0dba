/*
 * Asks for part of a file by byte offset and size, both Int64 values sent in that order.
 */
namespace RSyncLib.DataPackages
{
	public class FilePartRequestPackage : DataPackage
	{
        private long _offset;
        private long _dataSize;

        public FilePartRequestPackage(RawPackage package)
            : base(PackageTypes.FilePartRequestPackage)
        {
            ThrowIfPackageTypeDiffers(package);
            // Offset is read first and size second, mirroring GetRawPackage. Neither value is
            // range-checked here.
            _offset = package.ReadInt64();
            _dataSize = package.ReadInt64();
        }

        public FilePartRequestPackage(long offset, long dataSize)
            : base(PackageTypes.FilePartRequestPackage)
        {
            _offset = offset;
            _dataSize = dataSize;
        }

        public long DataSize => _dataSize;

        public long Offset => _offset;

        internal override RawPackage GetRawPackage()
        {
            RawPackage package = new RawPackage((ushort)PackageType);
            package.WriteInt64(Offset);
            package.WriteInt64(DataSize);
            return package;
        }
    }
}
