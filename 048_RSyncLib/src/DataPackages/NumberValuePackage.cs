/*
 * Carries a single Int64 value under the DataSizePackage tag. The reading constructor accepts only
 * that tag.
 */
namespace RSyncLib.DataPackages
{
    public class NumberValuePackage : DataPackage
    {
        private long _dataSize;

        public NumberValuePackage(RawPackage package)
            : base(PackageTypes.DataSizePackage)
        {
            ThrowIfPackageTypeDiffers(package);
            _dataSize = package.ReadInt64();
        }

        /// <summary>
        /// Any long is accepted, including zero and negative values.
        /// </summary>
        public NumberValuePackage(long val)
            : base(PackageTypes.DataSizePackage)
        {
            _dataSize = val;
        }

        public long DataSize => _dataSize;

        internal override RawPackage GetRawPackage()
        {
            RawPackage package = new RawPackage((ushort)PackageType);
            package.WriteInt64(DataSize);
            return package;
        }
    }
}
