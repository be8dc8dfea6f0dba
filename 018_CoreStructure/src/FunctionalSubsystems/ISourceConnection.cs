/*
 * Declares local element statuses, VSS usage modes and a disposable connection to a local source.
 * The connection answers path queries, such as status, existence, directory check, times, mime
 * type, info and listings. It also deletes, moves and creates folders. GetFileStream opens a file
 * as a working copy handle; it takes a VSS mode and ties the read to a transfer id, transfer group
 * and token.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;

namespace CoreStructure.FunctionalSubsystems
{
    public enum LocalElementStatus
    {
        LocalDirectory,
        LocalFile,
        NotExisting
    }

    public enum VssUsageMode
    {
        Force,
        IfNeeded,
        DontUse
    }

    public interface ISourceConnection : IDisposable
    {
        string GetMimeType(IBardLocalPath element);
        LocalElementStatus GetStatus(IBardLocalPath element);
        void Delete(IBardLocalPath element);
        void Move(IBardLocalPath oldElement, IBardLocalPath newElement);
        bool IsDirectory(IBardLocalPath element);
        bool Exists(IBardLocalPath element);
        DateTime GetLastWriteTime(IBardLocalPath element);
        IFSInfo GetInfo(IBardLocalPath element);
        IFSInfo[] GetFiles(IBardLocalPath element);
        IFSDirectoryInfo[] GetDirectories(IBardLocalPath element);
        bool IsEmpty(IBardLocalPath element);
        void CreateFolder(IBardLocalPath localPath);
        WorkingCopyHandle GetFileStream(IBardLocalPath filePath, VssUsageMode vssMode,
            Guid transferId, ITransferGroup transferGroup, ITransferToken token);
    }
}
