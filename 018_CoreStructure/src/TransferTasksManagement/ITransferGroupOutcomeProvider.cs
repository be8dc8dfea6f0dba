/*
 * Counts a group's tasks as total, succeeded, succeeded with warnings and failed, and yields an
 * SSNOutcome. ITransferGroup receives one through SetTransferProcessInformationOutcomeProvider.
 */
using CoreStructure.TransferTasksManagement;

namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferGroupOutcomeProvider
    {
        int TotalTasks { get; }
        int SuccessfullyEndedTasks { get; }
        int SucceededWithWarningsTasks { get; }
        int FailedTasks { get; }

        RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed.SSNOutcome GetOutcome();
    }
}
