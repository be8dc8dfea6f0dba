/*
 * Manages backup files under a local backup root, grouped into task folders whose names start with
 * the task name and a hyphen, found at any depth. It can check or create the root, and report
 * whether a task has files. It prunes files that no restore point still references, and moves a
 * task's files to a new root, moving them back on a disk-full failure. It can also rename task
 * folders and remove empty ones. Only the disk-full failure triggers a rollback.
 */
using Helpers;
using MSSqlServerBackup.Exceptions.LocalBackup;
using MSSqlServerBackup.Services.Interfaces;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Communication.BackupTasks;
using ApiControllers;

namespace MSSqlServerBackup.Services;

public class LocalBackupService : ILocalBackupService
{
    private readonly IBackupTasksClient _backupTasksClient;
    private readonly ILogger _logger;
    /// <summary>
    /// A file in such a folder for task "Daily" sits under a folder named like "Daily-...".
    /// </summary>
    private const string TASK_FOLDER_NAME_SEPARATOR = "-";

    public LocalBackupService(IBackupTasksClient backupTasksClient, ILogger logger)
    {
        _backupTasksClient = backupTasksClient;
        _logger = logger;
    }

    public void ValidateLocalPath(string path)
    {
        // The outer catch logs and rethrows every failure, including the wrapped ones raised
        // below.
        try
        {
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception ex)
                {
                    throw new LocalBackupPathNotFoundException(ex);
                }
            }
            
            try
            {
                // Listing the entries is a read probe: it turns missing permissions into
                // LocalBackupAccessDeniedException now, not in a later backup.
                _ = Directory.GetFileSystemEntries(path);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new LocalBackupAccessDeniedException(ex);
            }
            catch (System.Security.SecurityException ex)
            {
                throw new LocalBackupAccessDeniedException(ex);
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "{message} {path}", "Error validating local path", path);
            throw;
        }
    }

    public bool LocalBackupPathExists(string path)
    {
        // A null or empty path counts as missing instead of reaching Directory.Exists.
        return !String.IsNullOrEmpty(path) && Directory.Exists(path);
    }

    public bool HasLocalBackupsForTask(string path, string taskName)
    {
        if (!LocalBackupPathExists(path))
            return false;
        
        // The separator stops task "A" from matching folders of task "AB"; only the empty-folder
        // cleanup below matches on the bare name.
        var taskFolderPrefix = taskName + TASK_FOLDER_NAME_SEPARATOR;

        try
        {
            // Enumeration is lazy, so access errors raised while walking the tree happen inside
            // this try and produce false.
            var matchingTaskDirs = Directory
                .EnumerateDirectories(path, "*", SearchOption.AllDirectories)
                .Where(dir => Path.GetFileName(dir).StartsWith(taskFolderPrefix, StringComparison.Ordinal));
            
            // Only files count: a matching folder holding nothing but empty subfolders does not
            // mean backups exist.
            return matchingTaskDirs.Any(dir => Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories).Any());
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "{message} {path} {taskName}","Error checking for existing local backups, assuming there are none", path, taskName);
            return false; 
        }
    }
    
    /// <summary>
    /// Every failure is logged and swallowed, so callers never see an exception from this method.
    /// </summary>
    public async Task UpdateLocalBackupRetentionAsync(Guid taskUuid, string localBackupPath, string taskName)
    {
        try
        {
            var remoteFilesInfo = await _backupTasksClient.GetRemoteFilesFromRestorePointsAsync(taskUuid);

            // Recursive, so task folders nested below other folders are pruned too.
            var taskDirectories = Directory.GetDirectories(localBackupPath, "*", SearchOption.AllDirectories);

            var localFiles = taskDirectories.Where(dir => Path.GetFileName(dir).StartsWith(taskName + TASK_FOLDER_NAME_SEPARATOR, StringComparison.Ordinal))
                .SelectMany(dir => Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                .ToList();


            // Lookups ignore case; if the remote list is empty, every local file of the task is
            // deleted.
            var remoteFileSet = new HashSet<string>(remoteFilesInfo.BackupFilePaths, StringComparer.OrdinalIgnoreCase);

            
            foreach (var localFile in localFiles)
            {
                try
                {
                    // Local paths are made absolute before the lookup, so the remote list must
                    // hold full paths to match; a relative root would otherwise never match.
                    var normalizedLocalFile = Path.GetFullPath(localFile);
                    if (remoteFileSet.Contains(normalizedLocalFile))
                        continue;

                    File.Delete(localFile);
                    _logger.Info("{message} {localFile}", "Deleted local backup", localFile);
                }
                catch (Exception ex)
                {
                    // A failure on one file is logged and the loop continues with the rest.
                    _logger.Error(ex, "{message} {localFile}", "Error processing local backup file", localFile);
                }
            }
            
            // This runs after the deletions, so folders they emptied are removed in the same call.
            DeleteEmptyTaskFolders(localBackupPath, taskName);
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "{message} {backupTaskId}", "Error updating local backup retention", taskUuid);
        }
    }

    public void MoveAllLocalBackupFiles(string oldLocalBackupPath, string newLocalBackupPath, string taskName)
    {
        // Records each completed move, in order, so a disk-full failure can undo exactly those
        // moves, newest first.
        var movedFiles = new List<(string Source, string Destination)>();

        try
        {
            if (!Directory.Exists(oldLocalBackupPath))
            {
                throw new LocalBackupPathNotFoundException(null);
            }
            _logger.Info("{message} {oldLocalBackupPath} {newLocalBackupPath}", "Start moving local backup files",
                oldLocalBackupPath, newLocalBackupPath);
            if (!Directory.Exists(newLocalBackupPath))
            {
                Directory.CreateDirectory(newLocalBackupPath);
            }

            var taskDirectories = Directory.GetDirectories(oldLocalBackupPath, "*", SearchOption.AllDirectories);

            var filesToMove = taskDirectories.Where(dir => Path.GetFileName(dir).StartsWith(taskName + TASK_FOLDER_NAME_SEPARATOR, StringComparison.Ordinal))
                .SelectMany(dir => Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                .ToList();

            // This runs before any file moves; a failure here throws LocalBackupDiskFullException
            // while nothing has moved yet.
            EnsureSufficientDiskSpaceForMove(oldLocalBackupPath, newLocalBackupPath, filesToMove);


            foreach (var file in filesToMove)
            {
                _logger.Info("{message} {localFile}", "Start moving file", file);
                var relativePath = AssemblyHelper.GetRelativePath(oldLocalBackupPath, file, true);
                // The destination joins the new root with the path returned for the file relative
                // to the old root.
                var destinationPath = Path.Combine(newLocalBackupPath, relativePath);
                var destinationDir = Path.GetDirectoryName(destinationPath);

                try
                {
                    if (!Directory.Exists(destinationDir))
                    {
                        Directory.CreateDirectory(destinationDir);
                    }

                    File.Move(file, destinationPath);
                    movedFiles.Add((file, destinationPath));
                    
                    _logger.Info("{message} {destinationPath}", "File moved", destinationPath);
                }
                catch (UnauthorizedAccessException ex)
                {
                    throw new LocalBackupAccessDeniedException(ex);
                }
                catch (IOException ex) when (ex.IsDiskFull())
                {
                    throw new LocalBackupDiskFullException(ex);
                }
                catch (Exception ex)
                {
                    throw new LocalBackupMoveException(ex);
                }
            }
            
            // Cleanup of the old root runs only after every file has moved.
            DeleteEmptyTaskFolders(oldLocalBackupPath, taskName);
        }
        catch (LocalBackupDiskFullException ex)
        {
            _logger.Error(ex, "{message}", "Disk full error – rolling back moved files");
            // Rollback errors are logged per file and do not stop the loop, so some files may stay
            // at the destination.
            foreach (var moved in movedFiles.AsEnumerable().Reverse())
            {
                var originalPath = moved.Source;
                var movedPath = moved.Destination;
                try
                {
                    var originalDir = Path.GetDirectoryName(originalPath);
                    if (!Directory.Exists(originalDir))
                    {
                        Directory.CreateDirectory(originalDir);
                    }
                    File.Move(movedPath, originalPath);
                    _logger.Info("{message} {destination}", "Rolled back file", movedPath);
                }
                catch (Exception rollbackEx)
                {
                    _logger.Error(rollbackEx, "{message} {destination}", "Error while rolling back file", movedPath);
                }
            }
            
            // Removes folders emptied by the rollback; the original exception is then rethrown.
            DeleteEmptyTaskFolders(newLocalBackupPath, taskName);
            throw;
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "{message}", "Error moving local backup files");
            throw;
        }
    }
    
    public void UpdateLocalBackupNames(string localBackupPath, string newTaskName, string oldTaskName)
    {
        try
        {
            var taskDirectories = Directory
                .GetDirectories(localBackupPath);
            foreach (var dir in taskDirectories)
            {
                var dirName = Path.GetFileName(dir);
                // Matches folders starting with the old name and the separator, so "Old" does not
                // rename "Older-...".
                if (dirName != null && dirName.StartsWith(oldTaskName + TASK_FOLDER_NAME_SEPARATOR, StringComparison.Ordinal))
                {
                    // Only the name prefix changes, e.g. old "Daily", new "Weekly", folder
                    // "Daily-01" becomes "Weekly" plus "-01", giving "Weekly-01".
                    var newDirectoryName = newTaskName + dirName.Substring(oldTaskName.Length);
                    var newDirectoryPath = Path.Combine(localBackupPath, newDirectoryName);

                    // When both names are equal the paths match and the folder is skipped instead
                    // of being moved onto itself.
                    if (!string.Equals(dir, newDirectoryPath, StringComparison.Ordinal))
                    {
                        if (!Directory.Exists(newDirectoryPath))
                        {
                            Directory.Move(dir, newDirectoryPath);
                        }
                        else
                        {
                            // Folders renamed before this point keep their new names when the
                            // exception stops the loop.
                            throw new IOException("Target directory already exists: " + newDirectoryPath);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "{message} {localBackupPath} {newTaskName} {oldTaskName}",
                "Error updating local backup names", localBackupPath, newTaskName, oldTaskName);
            throw;
        }
    }
    
    /// <summary>
    /// Both this check and the free-space lookup are protected virtual, so a subclass can replace
    /// either one.
    /// </summary>
    protected virtual void EnsureSufficientDiskSpaceForMove(string oldLocalBackupPath, string newLocalBackupPath, System.Collections.Generic.IEnumerable<string> filesToMove)
    {
        var oldDriveRoot = Path.GetPathRoot(oldLocalBackupPath);
        var newDriveRoot = Path.GetPathRoot(newLocalBackupPath);

        if (string.Equals(oldDriveRoot, newDriveRoot, StringComparison.OrdinalIgnoreCase))
        {
            // Same physical/mounted drive root: no cross-drive free-space guarantee needed.
            return;
        }

        long availableFreeSpace;
        try
        {
            // ArgumentException here, from a root that can't be turned into a drive, skips the
            // check instead of failing the move.
            availableFreeSpace = GetAvailableFreeSpace(newDriveRoot);
        }
        catch (ArgumentException ex)
        {
            _logger.Debug(ex, "{message} {driveRoot}", "Skipping proactive disk-space check; unsupported drive root format", newDriveRoot);
            return;
        }

        // The sizes of all files to move are summed, e.g. 3 files of 2 GB need 6 GB free on the
        // target drive.
        var requiredSpace = filesToMove.Sum(file => new FileInfo(file).Length);
        if (requiredSpace > availableFreeSpace)
        {
            throw new LocalBackupDiskFullException();
        }
    }

    protected virtual long GetAvailableFreeSpace(string driveRoot)
    {
        var driveInfo = new DriveInfo(driveRoot);
        return driveInfo.AvailableFreeSpace;
    }

    /// <summary>
    /// Removes empty task folders under a root; errors are logged and end the pass without being
    /// rethrown.
    /// </summary>
    private void DeleteEmptyTaskFolders(string rootPath, string taskName)
    {
        try
        {
            var directories = Directory
                .GetDirectories(rootPath, "*", SearchOption.AllDirectories)
                .Where(dir => Path.GetFileName(dir).StartsWith(taskName, StringComparison.Ordinal))
                .OrderByDescending(dir => dir.Length);
            foreach (var dir in directories)
            {
                if (!System.IO.Directory.EnumerateFileSystemEntries(dir).Any())
                {
                    // Non-recursive delete, and only after the emptiness check; the root itself is
                    // never listed and so never deleted.
                    Directory.Delete(dir, false);
                    _logger.Info("{message} {dir}", "Deleted empty folder",dir);
                }
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "{message}", "Error deleting empty task folders");
        }
    }
}
