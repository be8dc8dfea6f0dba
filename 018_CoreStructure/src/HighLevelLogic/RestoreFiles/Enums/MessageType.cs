/*
 * Kinds of message in a file restore run; the explicit values 0 to 7 keep each member's number
 * fixed even if members are reordered.
 */
namespace CoreStructure.HighLevelLogic.RestoreFiles.Enums
{
    public enum MessageType
    {
        StartRestoreProcess = 0,
        StartRestoreFile = 1,
        EndRestoreFile = 2,
        ProgressTotal = 3,
        ProgressFile = 4,
        Error = 5,
        OperationCanceled = 6,
        EndRestoreProcess = 7
    }
}
