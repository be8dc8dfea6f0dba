/*
 * Carries an array of file ids as an Int32 count followed by one Int64 per id, after a type check
 * on receipt.
 */
using System.Collections.Generic;
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages.InitTaskPackages {
    public class DownloadArchivedFolderPackage : DataPackage {

        long[] _fileIds;


        public DownloadArchivedFolderPackage(RawPackage package) : base(PackageTypes.DownloadArchivedFolderPackage) {
            ThrowIfPackageTypeDiffers(package);
            int length = package.ReadInt32();
            // A negative count is rejected outright and zero gives an empty array. A count beyond
            // the payload fails at the first missing id through the per-read length check.
            if (length < 0) {
                throw new MalformedDataRecievedException("array length error");
            }
            
            List<long> fileIds = new List<long>();
            for (int i = 0; i < length; i ++) {
                fileIds.Add(package.ReadInt64());
            }
            _fileIds = fileIds.ToArray();
        }

        public DownloadArchivedFolderPackage(long[] fileIds): base(PackageTypes.DownloadArchivedFolderPackage) {
            // The array is kept as given, so later changes by the caller reach FileIds and the
            // serialized output.
            _fileIds = fileIds;
        }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = new RawPackage((ushort)PackageType);
            rawPackage.WriteInt32(_fileIds.Length);
            for(int i = 0; i < _fileIds.Length; i++)
                rawPackage.WriteInt64(_fileIds[i]);

            return rawPackage;
        }

        public long[] FileIds { get { return _fileIds; } }

    }
}
