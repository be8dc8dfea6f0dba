/*
 * Builds file-system info objects for entries of an FTP listing, copying name, kind and size from
 * an already parsed FTPRawInfo and taking the last-write time as a separate argument. The
 * directory subclass keeps no children of its own: each emptiness or listing query is forwarded to
 * the connection given at construction, together with the entry's local path.
 */
using System;
using System.IO;
using CoreStructure.FunctionalSubsystems;
using GarraNia.Paths;
using BackupManagement.SourceAccess.Abstract;

namespace BackupManagement.SourceAccess.FTPConnection
{
    [Serializable]
    class FTPFSInfo : AbstractFileInfo
    {

        protected ISourceConnection _connection;

        public FTPFSInfo(IBardLocalPath localPath, FTPRawInfo rawInfo, DateTime lastWriteTime, ISourceConnection connection)
        {
            _connection = connection;
            _localPath = localPath;
            // _localPath must be assigned first, because InitFromFTPRaw copies its FullPath into
            // _fullPath.
            InitFromFTPRaw(rawInfo, lastWriteTime);
        }

        #region FSInfo methods

        protected void InitFromFTPRaw(FTPRawInfo info, DateTime lastWriteTime)
        {
            _name = info.Name;
            _fullPath = _localPath.FullPath;
            _status = info.IsDirectory ? LocalElementStatus.Directory : LocalElementStatus.File;
            // The lastWriteTime argument is used here, not info.Timestamp. The raw record carries
            // no access or creation time, so both are set to DateTime.MinValue.
            _lastWriteTime = lastWriteTime;
            _lastAccessTime = DateTime.MinValue;
            _creationTime = DateTime.MinValue;
            _attrs = info.IsDirectory ? FileAttributes.Directory : FileAttributes.Normal;
            _length = info.Length;
        }

        #endregion

        public override void Refresh()
        {
        }


    }

    [Serializable]
    class FTPDirectoryInfo : FTPFSInfo, IFSDirectoryInfo
    {
        public FTPDirectoryInfo(IBardLocalPath localPath, FTPRawInfo rawInfo, DateTime lastWriteTime, ISourceConnection connection)
            : base(localPath, rawInfo, lastWriteTime, connection) { }

        #region IFSDirectoryInfo Members

        public bool IsEmpty
        {
            get { return (_connection.IsEmpty(_localPath)); }
        }

        public IFSDirectoryInfo[] GetDirectories()
        {
            return (_connection.GetDirectories(_localPath));
        }

        public IFSInfo[] GetFiles()
        {
            return (_connection.GetFiles(_localPath));
        }

        #endregion
    }
}
