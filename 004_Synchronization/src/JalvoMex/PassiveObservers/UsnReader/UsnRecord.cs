/*
 * Wraps one variable-length journal record read from a native buffer: the constructor copies the
 * fixed fields and the UTF-16 file name at once, and each property forwards a copied field. The
 * two path properties are resolved again on every access by asking the shared FilePathCache for
 * the parent directory's path and joining it with the file name.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace JalvoMex.PassiveObservers.UsnReader
{
    class UsnRecord
    {
        private USN_RECORD _decoratedUsnRecord;
        private readonly FilePathCache _cache;
        private readonly string _fileName;

        public uint FileAttributes { get { return _decoratedUsnRecord.FileAttributes; } }

        public ulong FileReferenceNumber { get { return _decoratedUsnRecord.FileReferenceNumber; } }

        public ulong ParentFileReferenceNumber { get { return _decoratedUsnRecord.ParentFileReferenceNumber; } }

        public uint SecurityId { get { return _decoratedUsnRecord.SecurityId; } }

        public uint SourceInfo { get { return _decoratedUsnRecord.SourceInfo; } }

        public long TimeStamp { get { return _decoratedUsnRecord.TimeStamp; } }

        public long Usn { get { return _decoratedUsnRecord.Usn; } }

        public ushort MinorVersion { get { return _decoratedUsnRecord.MinorVersion; } }

        public ushort MajorVersion { get { return _decoratedUsnRecord.MajorVersion; } }

        public String FileName { get { return _fileName; } }
        public uint Reason { get { return _decoratedUsnRecord.Reason; } }

        /// <summary>
        /// Zwraca pełną ścieżkę pliku z uwzględnieniem rootu wolumenu, na którym znajduje się plik.
        /// </summary>
        private string ObtainFullPath(ulong referenceNumber, PathObtainDelegate action)
        {
            // The cache may replace the builder with null when the parent cannot be opened or
            // queried; that case yields a null path.
            StringBuilder stringBuilder = new StringBuilder();
            action(referenceNumber, ref stringBuilder);
            if (stringBuilder != null)
                return System.IO.Path.Combine(stringBuilder.ToString(), _fileName);
            else
                return null;
        }

        public string FullPath { get { return ObtainFullPath(ParentFileReferenceNumber, _cache.GetFilePath); } }

        /// <summary>
        /// The volume root is appended before the parent path, so root "C:" with parent "\Docs" and
        /// name "a.txt" gives "C:\Docs\a.txt".
        /// </summary>
        public string FullRootedPath { get { return ObtainFullPath(ParentFileReferenceNumber, _cache.GetRootedFilePath); } }

        /// <summary>
        /// Used by the reader as the step to the next record in the batch.
        /// </summary>
        internal uint RecordSize { get { return _decoratedUsnRecord.RecordLength; } }

        protected String ReadFileName(IntPtr rawRecordPtr, ushort offset, ushort length)
        {
            // The offset is relative to the record start and the length is in bytes, so a length
            // of 16 bytes gives 8 characters.
            return Marshal.PtrToStringUni(new IntPtr(rawRecordPtr.ToInt64() + offset), length / 2);
        }

        internal UsnRecord(IntPtr rawRecordPtr, FilePathCache cache)
        {
            USN_RECORD t = (USN_RECORD)Marshal.PtrToStructure(rawRecordPtr, typeof(USN_RECORD));
            _decoratedUsnRecord = t;
            _fileName = ReadFileName(rawRecordPtr, t.FileNameOffset, t.FileNameLength);
            _cache = cache;
        }


        private delegate void PathObtainDelegate(ulong referenceNumber, ref StringBuilder stringBuilder);
    }
}
