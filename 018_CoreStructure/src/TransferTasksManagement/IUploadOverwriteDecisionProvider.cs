/*
 * Says per file name whether to overwrite, plus flags for renaming and user cancellation.
 */
namespace CoreStructure.TransferTasksManagement
{
    public interface IUploadOverwriteDecisionProvider
    {
        bool ShouldOverwrite(string fileName);
        bool ShouldChangeName { get; }
        bool UserCancelled { get; }
    }
}
