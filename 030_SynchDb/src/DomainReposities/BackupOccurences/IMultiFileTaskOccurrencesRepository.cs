/*
 * Declares storage for multi-file task occurrences: adding one for a task, updating its status,
 * reading the latest one for a task id, and moving file backup occurrences from an old backup id
 * to a new one.
 */
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure;
using SynchDb.Models;

namespace SynchDb.DomainReposities.BackupOccurences
{
    public interface IMultiFileTaskOccurrencesRepository
    {
        Task AddMultiFileTaskOccurrence(MultiFileTask multiFileTask);
        Task UpdateFileBackupOccurrence(Status status, long multiFileTaskId);
        MultiFileTaskOccurrences GetLatestMultiFileTaskOccurrence(long multiFileTaskId, IDbAccessOptions dbOptions = null);
        void ChangeBackupIdForFileBackupOccurences(long newBackupId, long oldBackupId, IDbAccessOptions context = null);
    }
}
