/*
 * Base for updates tied to one transfer task of a transfer group. The full constructor captures
 * the task, builds the action identifier from the task's full local path and builds the action
 * parameters from its path text. The group-only constructor sets just the group and leaves task,
 * identifier and parameters unset, so GetActualProgress and GetTransferItemType need the full
 * constructor. Progress is derived from the task's percentage and its size at creation.
 */
using System;
using System.IO;
using GarraNia;
using GarraNia.Paths.LocalPaths;
using CoreStructure.TransferTasksManagement;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
  public abstract class FileBackupTaskInfoBase : DatabaseBackupTransferInfoBase
  {
    protected readonly ITransferTask _transferTask;
    protected readonly object ActionParams;
    private readonly ITransferGroup _transferGroup;

    private long GetTaskSentBytes(ITransferTask task)
    {
      // Progress is read as a percentage: 40 percent of a 5000-byte task gives 2000 bytes, and the
      // cast to long drops any fraction.
      return (long)(task.Progress * NormalizeTaskSize(task.SizeOnCreation) / 100f);
    }

    private long NormalizeTaskSize( long taskSize )
    {
      // A size of zero or less becomes 1, so an empty task at 100 percent reports 1 sent byte
      // rather than 0.
      return taskSize > 0 ? taskSize : 1;
    }

    protected Progress GetActualProgress()
    {
      return new Progress()
             {
               Value = GetTaskSentBytes(_transferTask),
               Max = _transferTask.Size,
               Unit = Model.Progress.ProgressUnit.Byte
             };
    }

    public FileBackupTaskInfoBase( ITransferTask transferTask, ITransferGroup transferGroup )
    {
      _transferTask = transferTask;
      ActionIdentifier = new LocalFIlePathActionIdentifier(_transferTask.LocalPath.FullPath);
      TransferGroupId = transferGroup.TransferGroupId;
      _transferGroup = transferGroup;
      ActionParams = new { FilePath = _transferTask.LocalPath.ToString() };
    }

    public FileBackupTaskInfoBase( ITransferGroup transferGroup )
    {
      TransferGroupId = transferGroup.TransferGroupId;
      _transferGroup = transferGroup;
    }

    protected TransferItemType GetTransferItemType()
    {
      // Any task with content counts as a file without further checks; only zero-size tasks reach
      // the lookups below.
      if (_transferTask.Size > 0)
      {
        return TransferItemType.File;
      }

      // FTP and SMB paths are checked through the group's source connection instead of the local
      // file system.
      if (_transferTask.LocalPath is FtpLocalPath || _transferTask.LocalPath is SmbLocalPath)
      {
        if ( _transferGroup.SourceConnection.IsDirectory(_transferTask.LocalPath) )
        {
          return TransferItemType.Directory;
        }

        else
        {
          return TransferItemType.File;
        }
      }


      var fileInfo = new FileInfo(_transferTask.LocalPath.FullPath);

      if ((fileInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
      {
        return TransferItemType.Directory;
      }

      return TransferItemType.File;
    }

    protected enum TransferItemType
    {
      File,
      Directory
    }
  }
}
