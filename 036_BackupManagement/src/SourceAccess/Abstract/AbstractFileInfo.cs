/*
 * Base for file-system entries that caches name, times, attributes, status and length in protected
 * fields and exposes them as read-only properties. A subclass fills the fields either with
 * InitFromRaw, from a System.IO.FileSystemInfo, or with InitFromIFSInfo, by copying another
 * IFSInfo. It also implements Refresh.
 */
using System;
using CoreStructure.FunctionalSubsystems;
using GarraNia.Paths;

namespace BackupManagement.SourceAccess.Abstract
{
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    public abstract class AbstractFileInfo : IFSInfo
    {
        public string Name => _name;

        public System.IO.FileAttributes Attributes => _attrs;

        public LocalElementStatus Status => _status;

        public DateTime LastWriteTime => _lastWriteTime;

        public DateTime LastAccessTime => _lastAccessTime;

        public DateTime CreationTime => _creationTime;

        public IBardLocalPath LocalPath => _localPath;

        public long Length => _length;
        public abstract void Refresh();

        protected string _name;
        protected string _fullPath;
        protected DateTime _lastWriteTime;
        protected DateTime _lastAccessTime;
        protected DateTime _creationTime;
        protected System.IO.FileAttributes _attrs;
        protected LocalElementStatus _status;
        protected long _length;
        /// <summary>
        /// Neither init method sets this or _fullPath from an IFSInfo, so the subclass has to
        /// assign them.
        /// </summary>
        protected IBardLocalPath _localPath;

        protected void InitFromRaw(System.IO.FileSystemInfo info, LocalElementStatus status)
        {
            _name = info.Name;
            _fullPath = info.FullName;
            _status = status;
            _lastWriteTime = info.LastWriteTime;
            _lastAccessTime = info.LastAccessTime;
            _creationTime = info.CreationTime;
            _attrs = info.Attributes;
            // The cast needs info to be a FileInfo whenever status is File, or it throws
            // InvalidCastException. Directories and every other status get length 0.
            _length = status == LocalElementStatus.File ? ((System.IO.FileInfo) info).Length : 0;
        }

        /// <summary>
        /// Unlike InitFromRaw, this leaves _fullPath and _localPath unchanged.
        /// </summary>
        protected void InitFromIFSInfo(IFSInfo info)
        {
            _name = info.Name;
            _status = info.Status;
            _lastWriteTime = info.LastWriteTime;
            _lastAccessTime = info.LastAccessTime;
            _creationTime = info.CreationTime;
            _attrs = info.Attributes;
            _length = info.Length;
        }
    }
}
