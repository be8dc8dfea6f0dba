/*
 * Severity of a transfer log entry: message, warning or error.
 */
namespace CoreStructure.TransferTasksManagement
{
    public enum LogEventType
    {
        Message,
        Warning,
        Error
    }
}
