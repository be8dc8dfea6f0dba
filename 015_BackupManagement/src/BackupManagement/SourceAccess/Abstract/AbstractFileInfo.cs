/*
 * Keeps a read-only snapshot of a file or directory's metadata in protected fields exposed through
 * properties. Derived types fill it either from a live FileSystemInfo via InitFromRaw or by
 * copying another IFSInfo via InitFromIFSInfo, and supply Refresh themselves. InitFromIFSInfo
 * copies neither the full path nor the local path.
 */
using System;
using System.IO;
using CoreStructure.FunctionalSubsystems;
using GarraNia.Paths;
using JetBrains.Annotations;

namespace BackupManagement.SourceAccess.Abstract
{
    [Serializable]
    public abstract class AbstractFileInfo : IFSInfo
    {
        protected string _name, _fullPath;
        protected DateTime _lastWriteTime, _lastAccessTime, _creationTime;
        protected FileAttributes _attrs;
        protected LocalElementStatus _status;
        protected long _length;
        protected IBardLocalPath _localPath;

        public abstract void Refresh();

        #region IInfo Members

        public string Name => _name;

        public FileAttributes Attributes => _attrs;

        public LocalElementStatus Status => _status;

        public DateTime LastWriteTime => _lastWriteTime;

        public DateTime LastAccessTime => _lastAccessTime;

        public DateTime CreationTime => _creationTime;

        public long Length => _length;

        public IBardLocalPath LocalPath => _localPath;

        protected void InitFromRaw([NotNull] FileSystemInfo info, LocalElementStatus status)
        {
            _name = info.Name;
            _fullPath = info.FullName;
            _status = status;
            _lastWriteTime = info.LastWriteTime;
            _lastAccessTime = info.LastAccessTime;
            _creationTime = info.CreationTime;
            _attrs = info.Attributes;
            // Only a LocalFile status reads a length, and then info must be a FileInfo or the cast
            // throws; every other status stores 0.
            _length = status == LocalElementStatus.LocalFile ? ((FileInfo) info).Length : 0;
        }

        /// <summary>
        /// Length comes straight from the source object, so a copy keeps whatever length the source
        /// reported.
        /// </summary>
        protected void InitFromIFSInfo([NotNull] IFSInfo info)
        {
            _name = info.Name;
            _status = info.Status;
            _lastWriteTime = info.LastWriteTime;
            _lastAccessTime = info.LastAccessTime;
            _creationTime = info.CreationTime;
            _attrs = info.Attributes;
            _length = info.Length;
        }

        #endregion
    }
}
