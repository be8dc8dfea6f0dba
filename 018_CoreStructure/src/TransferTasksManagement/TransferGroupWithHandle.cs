/*
 * Pairs a transfer group with its preparing handle; both properties are settable and start out
 * null.
 */
namespace CoreStructure.TransferTasksManagement
{
    public class TransferGroupWithHandle
    {
        public ITransferGroup TransferGroup { get; set; }
        public ITransferGroupPreparingHandle TransferGroupPreparingHandle { get; set; }
    }
}
