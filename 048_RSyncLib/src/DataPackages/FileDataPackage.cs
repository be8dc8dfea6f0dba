/*
 * Carries raw file bytes as one byte array.
 */
using System;

namespace RSyncLib.DataPackages
{
	public class FileDataPackage : DataPackage
	{
		private byte[] _fileData;

		public FileDataPackage(RawPackage package)
			: base(PackageTypes.FileDataPackage)
		{
			ThrowIfPackageTypeDiffers(package);
			_fileData = package.ReadBytesArray();
		}

		public FileDataPackage(byte[] fileData, int offset, int count)
			: base(PackageTypes.FileDataPackage)
		{
            // A trimmed copy of count bytes starting at offset is made only when count is below
            // the array's length. Otherwise the caller's array itself is kept and sent whole. For
            // example, a 4096-byte buffer with count 100 sends 100 bytes.
            if (count < fileData.Length)
            {
                _fileData = new byte[count];
                Array.Copy(fileData, offset, _fileData, 0, count);
            }
            else
            {
                _fileData = fileData;
            }
        }

        public FileDataPackage(byte[] fileData, int count) : this(fileData, 0, count)
        {
        }

		public byte[] Data => _fileData;

        internal override RawPackage GetRawPackage()
        {
            var rawPackage = new RawPackage((ushort)PackageType);
            rawPackage.WriteBytesArray(Data);
            return rawPackage;
        }
    }
}
