/*
 * Contract for reading a backup task's file tree and downloading a single file to a path, both
 * async and cancellable.
 */
using System.Threading;
using System.Threading.Tasks;

namespace CoreStructure.HighLevelLogic.RestoreFiles
{
    public interface IDownloadManager
    {
        Task<FilesTree> GetFilesTree(long backupTaskId, CancellationToken cancellationToken);

        Task DownloadFile(long fileId, string path, CancellationToken cancellationToken);
    }
}
