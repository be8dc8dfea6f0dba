/*
 * Reports too little disk space at the local backup path. One constructor wraps the causing
 * exception and the other stands alone, and both use the same message.
 */
using System;

namespace MSSqlServerBackup.Exceptions.LocalBackup
{
    public class LocalBackupDiskFullException : Exception
    {
        public LocalBackupDiskFullException() : base("Insufficient disk space at local backup path")
        {
        }
        public LocalBackupDiskFullException(Exception innerException) : base("Insufficient disk space at local backup path", innerException)
        {
        }
    }
}
