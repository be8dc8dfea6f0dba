/*
 * Carries a single string holding a file hash, written and read in the raw package's string
 * format.
 */
namespace RSyncLib.DataPackages
{
	public class FileHashPackage : DataPackage
	{
		private string _fileHash;

		public FileHashPackage(RawPackage package)
			: base(PackageTypes.FileHashPackage)
		{
			ThrowIfPackageTypeDiffers(package);
			_fileHash = package.ReadString();
		}

        /// <summary>
        /// The string is stored as given, and no check is made on its format.
        /// </summary>
        public FileHashPackage(string fileHash)
            : base(PackageTypes.FileHashPackage)
        {
            _fileHash = fileHash;
        }

        public string FileHash => _fileHash;

        internal override RawPackage GetRawPackage()
        {
            RawPackage package = new RawPackage((ushort)PackageType);
            package.WriteString(FileHash);
            return package;
        }
    }
}
