/*
 * A file-chunk write request whose reading and writing are handled entirely by
 * BaseFileChunkPackage; this class only supplies the package type.
 */
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages {
    public class WriteFileChunkPackage : BaseFileChunkPackage {
        public WriteFileChunkPackage(RawPackage package)
            : base(PackageTypes.WriteFileChunkPackage, package) {
        }

        public WriteFileChunkPackage(byte[] data)
            : base(PackageTypes.WriteFileChunkPackage, data) {
        }

        internal override RawPackage GetRawPackage() {
            return GetBaseRawPackage();
        }
    }
}
