/*
 * Base class for entries on an SMB share. The constructor fills the entry from a raw
 * FileSystemInfo and status. Refresh later reloads it through a connection, which is assigned
 * separately through the internal Connection property.
 */
using System;
using GarraNia.Paths.LocalPaths;
using System.IO;
using CoreStructure.FunctionalSubsystems;
using BackupManagement.SourceAccess.Abstract;
using BackupManagement.SourceAccess.WindowsNetworkConnection;
using BackupManagement.SourceAccess.Exceptions.Common;

namespace LorvaRex.SourceAccess.WindowsNetworkConnections
{
    [Serializable]
    class NetworkFileSystemInfo : AbstractFileInfo
    {
        protected WindowsNetworkConnection _connection;
        internal WindowsNetworkConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }
        public NetworkFileSystemInfo(SmbLocalPath path, FileSystemInfo info, LocalElementStatus status)
        {
            InitFromRaw(info, status);
            _localPath = path;
            
        }

        public override void Refresh()
        {
            // A null result throws before InitFromIFSInfo runs, so the old values stay in place.
            // The exception is file-not-found when the current status is NotExisting and
            // directory-not-found for any other status.
            IFSInfo info = _connection.GetInfo(_localPath);
            if (info == null)
            {
                if (this.Status == LocalElementStatus.NotExisting)
                    throw new BackupManagement.SourceAccess.Exceptions.Common.FileNotFoundException(_localPath);
                else
                    throw new BackupManagement.SourceAccess.Exceptions.Common.DirectoryNotFoundException(_localPath);
            }
            InitFromIFSInfo(info);
        }
    }
}
