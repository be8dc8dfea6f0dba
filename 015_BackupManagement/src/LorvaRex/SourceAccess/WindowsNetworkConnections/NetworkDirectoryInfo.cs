/*
 * Directory view of an SMB path. Its subdirectory list, file list and emptiness check are fetched
 * anew from the base class's connection on every read, with nothing cached. Connection must
 * therefore be set before any of them is used.
 */
using System;
using GarraNia.Paths.LocalPaths;
using System.IO;
using CoreStructure.FunctionalSubsystems;

namespace LorvaRex.SourceAccess.WindowsNetworkConnections
{
    [Serializable]
    class NetworkDirectoryInfo : NetworkFileSystemInfo, IFSDirectoryInfo
    {
        public NetworkDirectoryInfo(SmbLocalPath localPath, FileSystemInfo info, LocalElementStatus status) : base(localPath, info, status)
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

        public bool IsEmpty => _connection.IsEmpty(_localPath);
    }
}
