/*
 * Holds a byte-array payload that chunk packages share. Derived types read and write their extra
 * fields after this array, so the array must come first on the wire.
 */
using RSyncLib.Checksums;

namespace RSyncLib.DataPackages
{
    public abstract class BaseFileChunkPackage : DataPackage
    {
		private byte[] _data;

		internal override abstract RawPackage GetRawPackage();

        public BaseFileChunkPackage(PackageTypes packageType, RawPackage package)
            : base(packageType)
        {
            ThrowIfPackageTypeDiffers(package);
            // Reading the array here leaves the read position just past it, which is where derived
            // constructors continue reading.
            _data = package.ReadBytesArray();
        }

		public BaseFileChunkPackage(PackageTypes packageType, byte[] data)
			: base(packageType)
		{
            _data = data;
		}

        public byte[] Data => _data;

        protected RawPackage GetBaseRawPackage()
        {
            RawPackage package = new RawPackage((ushort)PackageType);
            package.WriteBytesArray(Data);
            return package;
        }
    }
}
