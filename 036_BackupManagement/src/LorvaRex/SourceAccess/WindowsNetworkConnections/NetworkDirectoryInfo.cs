/*
 * Directory view over an SMB path that does not cache its listings or emptiness. Each call is
 * forwarded to the connection held by the base class, so the Connection property must be set
 * before any of these members is used.
 */
using System;
using System.IO;
using BackupManagement.SourceAccess.Abstract;
using CoreStructure.FunctionalSubsystems;
using GarraNia.Paths.LocalPaths;
using Helpers;

namespace LorvaRex.SourceAccess.WindowsNetworkConnections
{
    [Serializable]
    internal class NetworkDirectoryInfo : NetworkFileSystemInfo, IFSDirectoryInfo
    {
        public NetworkDirectoryInfo(SmbLocalPath localPath, FileSystemInfo info, LocalElementStatus status): base(localPath, info, status)
        {
        }

        public IFSDirectoryInfo[] GetDirectories()
        {
            return _connection.GetDirectories(_localPath);
        }

        public IFSInfo[] GetFiles()
        {
            return _connection.GetFiles(_localPath);
        }


        /// <summary>
        /// Queried from the connection on every read. Two reads can differ if the share changes
        /// between them.
        /// </summary>
        public bool IsEmpty
        {
            get 
            {
                return _connection.IsEmpty(_localPath);
            }
        }
    }
}
