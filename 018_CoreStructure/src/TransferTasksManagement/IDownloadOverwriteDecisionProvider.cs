/*
 * Chooses, as an ApproachToLocalFileOnDownload, what a download does with a local file or folder,
 * and reports whether the user cancelled.
 */
using System.IO;

namespace CoreStructure.TransferTasksManagement
{
    public interface IDownloadOverwriteDecisionProvider
    {
        ApproachToLocalFileOnDownload CheckApproachToLocalFile(FileSystemInfo localElementInfo);
        ApproachToLocalFileOnDownload CheckApproachToLocalFolder(FileSystemInfo localElementInfo);

        bool UserCancelled { get; }
    }
}
