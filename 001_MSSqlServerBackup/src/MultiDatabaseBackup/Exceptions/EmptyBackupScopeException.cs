/*
 * Exception for an empty backup task scope; it carries a fixed message and takes no arguments.
 */
using System;

namespace MSSqlServerBackup.MultiDatabaseBackup.Exceptions;

public class EmptyBackupScopeException : Exception
{
    public EmptyBackupScopeException() : base($"Zakres zadania backupu jest pusty. Zweryfikuj zakres zadania backupu.")
    {
    }
}
