/*
 * Receives an ITransferTask through AttachTo, its only member.
 */
namespace CoreStructure.TransferTasksManagement
{
    public interface ITaskCompletionProcessRunner
    {
        void AttachTo(ITransferTask task);
    }
}
