/*
 * Carries a compressed chunk together with its size before compression. The size follows the data
 * array, matching the order in which the base writes and reads.
 */
namespace RSyncLib.DataPackages
{
	public class DeflatedWriteFileChunkPackage : BaseFileChunkPackage
	{
		private long _originalChunkSize;

        public long OriginalChunkSize => _originalChunkSize;

        public DeflatedWriteFileChunkPackage(RawPackage package)
			: base(PackageTypes.DeflatedWriteFileChunkPackage, package)
		{
            // This runs after the base constructor has read the data array, so this Int64 is the
            // next field.
            _originalChunkSize = package.ReadInt64();
        }

		public DeflatedWriteFileChunkPackage(byte[] data, long oryginalChunkSize)
			: base(PackageTypes.DeflatedWriteFileChunkPackage, data)
		{
            _originalChunkSize = oryginalChunkSize;
		}

		internal override RawPackage GetRawPackage()
		{
            RawPackage rawPackage = GetBaseRawPackage();
            rawPackage.WriteInt64(OriginalChunkSize);
            return rawPackage;
		}
	}
}
