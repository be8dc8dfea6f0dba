/*
 * Wraps an unexpected failure while copying a local backup file and keeps it as the inner
 * exception.
 */
using System;

namespace MSSqlServerBackup.Exceptions.LocalBackup
{
    public class LocalBackupCopyException : Exception
    {
        public LocalBackupCopyException(Exception innerException) : base("Unexpected error while copying local backup file", innerException)
        {
        }
    }
}
