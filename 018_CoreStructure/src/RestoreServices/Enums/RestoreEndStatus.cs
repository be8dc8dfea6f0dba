/*
 * Final outcome of a restore; values are fixed explicitly at 0, 1 and 2.
 */
namespace CoreStructure.RestoreServices.Enums
{
    public enum RestoreEndStatus
    {
        CompleteWithNoErrors = 0,
        CompleteWithErrors = 1,
        Cancelled = 2
    }
}
