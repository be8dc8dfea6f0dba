/*
 * Commands matching ITransferTask's Pause, Resume, Stop and Hibernate methods.
 */
namespace CoreStructure.TransferTasksManagement
{
    public enum TransferCommand
    {
        Pause,
        Resume,
        Stop,
        Hibernate,
    }
}
