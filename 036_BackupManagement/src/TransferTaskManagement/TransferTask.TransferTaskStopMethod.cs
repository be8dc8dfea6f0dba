/*
 * Two ways a transfer task can be halted: Stop or Hibernate.
 */
namespace BackupManagement.TransferTaskManagement
{
    public enum TransferTaskStopMethod
    {
        Stop,
        Hibernate,
    }
}
