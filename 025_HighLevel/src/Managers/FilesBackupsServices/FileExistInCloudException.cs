/*
 * Wraps a FileAlreadyExistsException as inner exception under a fixed message and adds the
 * parent's cloud id and the local path, so a handler can find the conflicting file.
 */
using RsyncCommunication.Exceptions;
using System;

namespace HighLevel.Managers.FilesBackupsServices
{
    public class FileExistInCloudException : Exception
    {
        public readonly long ParentCloudId;
        public readonly string LocalPath;

        public FileExistInCloudException(long parentCloudId, string localPath, FileAlreadyExistsException ex) : base("File exists on cloud storage", ex)
        {
            ParentCloudId = parentCloudId;
            LocalPath = localPath;
        }
    }
}
