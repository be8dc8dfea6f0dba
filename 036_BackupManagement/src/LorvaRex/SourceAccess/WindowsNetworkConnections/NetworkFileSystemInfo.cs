/*
 * File or directory information for an SMB path that starts from a raw System.IO snapshot and can
 * later be reloaded over a network connection. The constructor fills the inherited fields from the
 * snapshot and its status, but leaves the connection unset. The connection is attached afterwards
 * through the Connection property, and Refresh depends on it being there.
 */
using System;
using BackupManagement.SourceAccess.Abstract;
using BackupManagement.SourceAccess.Exceptions.Common;
using BackupManagement.SourceAccess.WindowsNetworkConnection;
using CoreStructure.FunctionalSubsystems;
using GarraNia;
using GarraNia.Paths.LocalPaths;

namespace LorvaRex.SourceAccess.WindowsNetworkConnections
{
    [Serializable]
    internal class NetworkFileSystemInfo: AbstractFileInfo
    {
        /// <summary>
        /// Not assigned by the constructor, so it stays null until the Connection setter runs.
        /// Refresh and the directory listing members dereference it.
        /// </summary>
        protected WindowsNetworkConnection _connection;

        internal WindowsNetworkConnection Connection 
        {
            get
            {
                return _connection;

            }
            set
            {
                _connection = value;
            }
        }

        public NetworkFileSystemInfo(SmbLocalPath path, System.IO.FileSystemInfo info, LocalElementStatus status)
        {
            InitFromRaw(info, status);
            _localPath = path;

        }

        public override void Refresh()
        {
            var infoFromConnection = _connection.GetInfo(_localPath);
            // A null answer means the element no longer exists on the share. The exception is
            // chosen from the status captured earlier: an element last seen as a file gets the
            // file-not-found exception, and any other status gets the directory-not-found one.
            if (infoFromConnection == null)
            {
                if (Status == LocalElementStatus.File)
                {
                    throw new FileNotFoundException(_localPath);
                }
                throw new DirectoryNotFoundException(_localPath);
            }
            InitFromIFSInfo(infoFromConnection);
        }
    }
}
