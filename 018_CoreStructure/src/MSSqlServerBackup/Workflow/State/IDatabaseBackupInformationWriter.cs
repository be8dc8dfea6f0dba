/*
 * Adds backup events to a record as information, warnings or technical reasons, each call
 * returning T.
 */
namespace MSSqlServerBackup.Workflow.State
{
    public interface IDatabaseBackupInformationWriter<T>
    {
        T AddInformation(BackupEvent message, BackupEvent detailedReason = BackupEvent.Unknown);
        T AddWarning(BackupEvent message);
        T AddTechnicalReason(BackupEvent message);
    }
}
