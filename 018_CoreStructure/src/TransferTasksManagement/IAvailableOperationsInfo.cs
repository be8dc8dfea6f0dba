/*
 * Three flags saying whether pausing, stopping or resuming is currently available.
 */
namespace CoreStructure.TransferTasksManagement
{
    public interface IAvailableOperationsInfo
    {
        bool IsPausingAvailable { get; }
        bool IsStoppingAvailable { get; }
        bool IsResumingAvailable { get; }
    }
}
