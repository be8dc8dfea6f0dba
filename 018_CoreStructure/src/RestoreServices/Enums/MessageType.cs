/*
 * Kinds of restore message: progress, error, cancellation or information.
 */
namespace CoreStructure.RestoreServices.Enums
{
    public enum MessageType
    {
        Progress,
        Error,
        OperationCanceled,
        Info
    }
}
