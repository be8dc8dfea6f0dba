/*
 * Wraps an unexpected failure while moving a local backup file and keeps it as the inner
 * exception.
 */
using System;

namespace MSSqlServerBackup.Exceptions.LocalBackup
{
    public class LocalBackupMoveException : Exception
    {
        public LocalBackupMoveException(Exception innerException) : base("Unexpected error while moving local backup file", innerException)
        {
        }
    }
}
