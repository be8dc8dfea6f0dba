/*
 * Reports that the local backup path is missing. The inner exception is optional and defaults to
 * null when there is no cause.
 */
using System;

namespace MSSqlServerBackup.Exceptions.LocalBackup
{
    public class LocalBackupPathNotFoundException : Exception
    {
        public LocalBackupPathNotFoundException(Exception innerException = null) : base("Local backup path does not exist", innerException)
        {
        }
    }
}
