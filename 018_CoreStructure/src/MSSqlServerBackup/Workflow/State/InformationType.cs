/*
 * Kinds of recorded backup information; BackupEvent is 0, so it is the default.
 */
namespace MSSqlServerBackup.Workflow.State
{
    public enum InformationType
    {
        BackupEvent = 0,
        Warning,
        Error,
        TechnicalReason,
        NotSet
    }
}
