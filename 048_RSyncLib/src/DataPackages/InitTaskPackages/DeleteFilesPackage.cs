/*
 * BaseDeleteFilesPackage carries a list of file ids as an Int32 count followed by one Int64 per
 * id. DeleteAllPreviousVersionsPackage and DeleteFilesPackage reuse it unchanged and differ only
 * in the package type they pass down.
 */
using System;
using System.Collections.Generic;
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages.InitTaskPackages {
    public abstract class BaseDeleteFilesPackage : DataPackage {
        private ICollection<long> _idList;
        public BaseDeleteFilesPackage(RawPackage package, PackageTypes type)
            :base(type) {
            ThrowIfPackageTypeDiffers(package);
            _idList = new List<long>();

            // A zero or negative count skips the loop and yields an empty list. A count larger
            // than the payload fails at the first missing id with MalformedDataRecievedException.
            int length = package.ReadInt32();

            for (int i = 0; i < length; i++) {
                long fileId = package.ReadInt64();
                _idList.Add(fileId);
            }
        }

        public BaseDeleteFilesPackage(ICollection<long> fileIdsList, PackageTypes type)
            : base(type) {
            // The caller's collection is kept as given, so later changes to it show in
            // FilesIdsList and in what GetRawPackage writes.
            _idList = fileIdsList;
        }

        public ICollection<long> FilesIdsList { get { return _idList; } }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = new RawPackage((ushort)PackageType);
            // For ids 5 and 7 the payload is 4 + 8 + 8 = 20 bytes.
            rawPackage.WriteInt32(_idList.Count);
            foreach (long fileId in _idList) {
                rawPackage.WriteInt64(fileId);
            }

            return rawPackage;
        }
    }

    public class DeleteAllPreviousVersionsPackage:BaseDeleteFilesPackage {
        public DeleteAllPreviousVersionsPackage(RawPackage package):base(package, PackageTypes.DeleteAllPreviousVersionsPackage){}
        public DeleteAllPreviousVersionsPackage(ICollection<long> fileIdsList) : base(fileIdsList,PackageTypes.DeleteAllPreviousVersionsPackage) { }
    }

    public class DeleteFilesPackage:BaseDeleteFilesPackage {
        public DeleteFilesPackage(RawPackage package):base(package,PackageTypes.DeleteFilesPackage){}
        public DeleteFilesPackage(ICollection<long> fileIdsList) : base(fileIdsList,PackageTypes.DeleteFilesPackage) { }
    }
}
