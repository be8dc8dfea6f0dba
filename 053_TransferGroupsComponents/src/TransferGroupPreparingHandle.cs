/*
 * Gives a preparing handle back by passing itself to the owning TransferGroup's
 * ReleasePreparingHandle, which decides what releasing does.
 */
using CoreStructure.TransferTasksManagement;

namespace TransferGroupsComponents
{
    internal class TransferGroupPreparingHandle : ITransferGroupPreparingHandle
    {
        private readonly TransferGroup _group;

        public TransferGroupPreparingHandle(TransferGroup group)
        {
            _group = group;
        }

        public void ReleaseHandle()
        {
            _group.ReleasePreparingHandle(this);
        }
    }
}
