/*
 * Wraps the underlying failure under a fixed access-denied message for the local backup path.
 */
using System;

namespace MSSqlServerBackup.Exceptions.LocalBackup
{
    public class LocalBackupAccessDeniedException : Exception
    {
        public LocalBackupAccessDeniedException(Exception innerException) : base("Access denied to local backup path", innerException)
        {
        }
    }
}
