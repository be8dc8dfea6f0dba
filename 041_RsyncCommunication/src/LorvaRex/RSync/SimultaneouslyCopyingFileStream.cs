/*
 * A file stream that mirrors every byte it reads into a second stream, so reading the file also
 * copies it; TransferDetails carries a size, a block size and a processed-byte counter.
 */
using System.IO;

namespace LorvaRex.RSync {
    class SimultaneouslyCopyingFileStream : PositionReportingFileStream {
        private Stream _target;

        public SimultaneouslyCopyingFileStream(string path, FileMode mode, FileAccess access, Stream target)
            : base(path, mode, access) {
            _target = target;
        }

        public override int Read(byte[] array, int offset, int count) {
            var res = base.Read(array, offset, count);
            // Writes exactly the bytes the base read returned; at end of file res is 0 and nothing
            // is written.
            _target.Write(array, offset, res);
            return res;
        }
    }

    class TransferDetails {
        private long transferedFileSize = 0;

        public TransferDetails(long totalFileSize, long blockSize) {
            transferedFileSize = totalFileSize;
            BlockSize = blockSize;
        }
        public long FileBytesProcessed { get; set; } = 0;
        public long TransferedFileSize {
            get {
                return transferedFileSize;
            }
        }
        public long BlockSize { get; } = 0;
    }

}
