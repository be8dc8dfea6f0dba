/*
 * Reports whether any transfer is still pending.
 */
namespace CoreStructure.HighLevelLogic
{
    public interface ITransferGroupsChecker
    {
        bool AnyPendingTransfers();
    }
}
