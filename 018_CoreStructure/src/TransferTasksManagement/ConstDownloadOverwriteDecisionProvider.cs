/*
 * Download overwrite decision provider that answers with two fixed choices, one for files and one
 * for folders. It ignores the local element it is asked about and never reports a user
 * cancellation.
 */
using System.IO;

namespace CoreStructure.TransferTasksManagement
{
    public class ConstDownloadOverwriteDecisionProvider : IDownloadOverwriteDecisionProvider
    {
        private readonly ApproachToLocalFileOnDownload _fileDecision;
        private readonly ApproachToLocalFileOnDownload _folderDecision;
     
        public ApproachToLocalFileOnDownload CheckApproachToLocalFile(FileSystemInfo localElementInfo)
        {
            return _fileDecision;
        }

        public ApproachToLocalFileOnDownload CheckApproachToLocalFolder(FileSystemInfo localElementInfo)
        {
            return _folderDecision;
        }

        public bool UserCancelled { get; } = false;

        /// <summary>
        /// The folder decision comes first here, the reverse of the field order, so swapped
        /// arguments would silently swap the answers.
        /// </summary>
        public ConstDownloadOverwriteDecisionProvider(ApproachToLocalFileOnDownload folderDecision, ApproachToLocalFileOnDownload fileDecision)
        {
            _folderDecision = folderDecision;
            _fileDecision = fileDecision;
        }
    }
}
