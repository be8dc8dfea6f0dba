using System;
using System.IO;

namespace LorvaRex.RSync {
    /// <summary>
    /// File stream that raises PositionChanged after each read, write or seek, so a transfer can
    /// report its progress from the stream's position.
    /// </summary>
    class PositionReportingFileStream : FileStream {
        public event EventHandler PositionChanged;

        public PositionReportingFileStream(string path, FileMode mode, FileAccess access)
            : base(path, mode, access) {
        }

        public PositionReportingFileStream(string path, FileMode mode, FileAccess access, FileShare share)
            : base(path, mode, access, share) {
        }

        public override int Read(byte[] array, int offset, int count) {
            var read = base.Read(array, offset, count);
            PositionChanged?.Invoke(this, EventArgs.Empty);
            return read;
        }

        public override void Write(byte[] array, int offset, int count) {
            base.Write(array, offset, count);
            PositionChanged?.Invoke(this, EventArgs.Empty);
        }

        public override long Seek(long offset, SeekOrigin origin) {
            var position = base.Seek(offset, origin);
            PositionChanged?.Invoke(this, EventArgs.Empty);
            return position;
        }
    }
}
