/*
 * Persists backup process information as history through an asynchronous Store.
 */
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow.State
{
    public interface IDatabaseBackupHistoryStorage
    {
        Task Store(DatabaseBackupProcessInformation information);
    }
}
