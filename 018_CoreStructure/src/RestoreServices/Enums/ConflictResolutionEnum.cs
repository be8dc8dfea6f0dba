/*
 * Choices for a restore conflict: replace, skip, or report it to the client.
 */
namespace CoreStructure.RestoreServices.Enums
{
    public enum ConflictResolutionEnum
    {
        Replace,
        Skip,
        ReportConflictToClient
    }
}
