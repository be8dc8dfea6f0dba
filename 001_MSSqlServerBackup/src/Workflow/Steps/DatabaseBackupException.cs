/*
 * Exception that carries a BackupEvent telling workflow callers why a backup step failed; the
 * two-argument form also keeps the underlying exception as InnerException.
 */
using System;
using CoreStructure.MultiDatabaseBackup;

namespace MSSqlServerBackup.Workflow.Steps
{
    public class DatabaseBackupException : Exception 
    {
        public readonly BackupEvent Reason;
        public DatabaseBackupException(BackupEvent reason) 
        {
            Reason = reason;
        }
        
        public DatabaseBackupException(BackupEvent reason, Exception innerException): base("See inner exception for details", innerException)
        {
            Reason = reason;
        } 
    }
}
