/*
 * Handle from ITransferGroup.CreatePreparingHandle whose only member is ReleaseHandle.
 */
namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferGroupPreparingHandle
    {
        void ReleaseHandle();

    }
}
