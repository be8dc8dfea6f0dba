/*
 * An exception type that has only a parameterless constructor, so it carries no message or inner
 * exception.
 */
using System;

namespace HighLevel.Managers.FilesBackupsServices
{
    public class BackupCurrentlyRunningException : Exception
    {
        public BackupCurrentlyRunningException() :
            base()
        { }
    }
}
