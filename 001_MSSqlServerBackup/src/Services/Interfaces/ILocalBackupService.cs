/*
 * Declares local backup file handling by path and task name: an asynchronous retention update
 * keyed by task id, moving all files to a new path, renaming after a task rename, and path checks.
 */
using System;
using System.Threading.Tasks;

namespace MSSqlServerBackup.Services.Interfaces;

public interface ILocalBackupService
{
    Task UpdateLocalBackupRetentionAsync(Guid taskUuid, string localBackupPath, string taskName);
    void MoveAllLocalBackupFiles(string oldLocalBackupPath, string newLocalBackupPath, string taskName);
    void UpdateLocalBackupNames(string localBackupPath, string newTaskName, string oldTaskName);
    void ValidateLocalPath(string path);
    bool LocalBackupPathExists(string path);
    bool HasLocalBackupsForTask(string path, string taskName);
}
