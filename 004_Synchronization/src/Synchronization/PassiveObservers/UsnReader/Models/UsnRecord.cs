/*
 * Wraps one native USN_RECORD taken from a journal read buffer and exposes its fields and its file
 * name. The file name is read from the bytes that follow the fixed header. Paths are never stored:
 * each read of FullPath or FullRootedPath resolves the parent reference number through the shared
 * FilePathCache and joins the result with the file name.
 */
namespace Synchronization.PassiveObservers.UsnReader.Models
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    internal class UsnRecord
    {
        #region [ Fields ]

        private USN_RECORD _decoratedUsnRecord;
        private readonly FilePathCache _cache;
        private readonly string _fileName;

        #endregion [ Fields ]

        #region [ Properties ]

        public UInt32 FileAttributes
        {
            get { return _decoratedUsnRecord.FileAttributes; }
        }
        public UInt64 FileReferenceNumber
        {
            get { return _decoratedUsnRecord.FileReferenceNumber; }
        }
        public UInt64 ParentFileReferenceNumber
        {
            get { return _decoratedUsnRecord.ParentFileReferenceNumber; }
        }
        public uint SecurityId {
            get { return _decoratedUsnRecord.SecurityId; }
        }
        public uint SourceInfo {
            get { return _decoratedUsnRecord.SourceInfo; }
        }
        public long TimeStamp {
            get { return _decoratedUsnRecord.TimeStamp; } 
        }
        public long Usn
        {
            get { return _decoratedUsnRecord.Usn; }
        }
        public UInt16 MinorVersion {
            get { return _decoratedUsnRecord.MinorVersion; }
        }
        public UInt16 MajorVersion {
            get { return _decoratedUsnRecord.MajorVersion; }
        }

        public string FileName
        {
            get { return _fileName; }
        }

        public UInt32 Reason
        {
            get { return _decoratedUsnRecord.Reason; }
        }

        /// <summary>
        /// The StringBuilder is passed by ref because the cache signals an unresolvable parent by
        /// setting it to null, which becomes a null path; otherwise the parent path is joined with
        /// the file name, so \Docs and a.txt give \Docs\a.txt.
        /// </summary>
        private string ObtainFullPath(ulong referenceNumber, PathObtainDelegate action)
        {
            StringBuilder parentDirPath = new StringBuilder();
            action.Invoke(referenceNumber, ref parentDirPath);

            return parentDirPath == null ? null : Path.Combine(parentDirPath.ToString(), _fileName);
        }

        public string FullPath
        {
            get
            {
                return ObtainFullPath(ParentFileReferenceNumber, _cache.GetFilePath);
            }
        }

        /// <summary>
        /// Same as FullPath but with the volume root in front, so root C: and parent \Docs give
        /// C:\Docs\a.txt.
        /// </summary>
        public string FullRootedPath
        {
            get { return ObtainFullPath(ParentFileReferenceNumber, _cache.GetRootedFilePath); }
        }

        internal uint RecordSize
        {
            get { return _decoratedUsnRecord.RecordLength; }
        }

        #endregion

        #region [ Callbacks ]

        private delegate void PathObtainDelegate(ulong referenceNumber, ref StringBuilder stringBuilder);
        #endregion

        /// <summary>
        /// offset and length are byte counts from the record start; length is halved to get UTF-16
        /// characters, so 16 bytes give 8 characters.
        /// </summary>
        protected string ReadFileName(IntPtr rawRecordPtr, ushort offset, ushort length)
        {
            IntPtr fileNameLocation = new IntPtr(rawRecordPtr.ToInt64() + offset);
            return Marshal.PtrToStringUni(fileNameLocation, length / 2);
        }

        internal UsnRecord(IntPtr rawRecordPtr, FilePathCache cache)
        {
            // The fixed header is copied into a managed struct, but the file name is still read
            // from the raw buffer, so construction must happen before that buffer is reused.
            USN_RECORD recordNative = (USN_RECORD)Marshal.PtrToStructure(rawRecordPtr, typeof(USN_RECORD));
            _decoratedUsnRecord = recordNative;
            _fileName = ReadFileName(rawRecordPtr, recordNative.FileNameOffset, recordNative.FileNameLength);
            _cache = cache;
        }
    }
}
