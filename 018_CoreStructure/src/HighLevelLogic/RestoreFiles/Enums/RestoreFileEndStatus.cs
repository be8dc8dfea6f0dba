/*
 * Three end states for a restored file, valued 0, 1 and 2 in declared order.
 */
namespace CoreStructure.HighLevelLogic.RestoreFiles.Enums
{
    public enum RestoreFileEndStatus
    {
        CompleteWithNoErrors,
        EndWithErrors,
        Cancelled
    }
}
