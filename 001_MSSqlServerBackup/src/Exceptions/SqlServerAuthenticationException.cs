/*
 * Reports a failed SQL Server login as a backup exception. The parameterless and cause-wrapping
 * constructors share a fixed message, while the other constructors take a custom message or
 * serialized data instead.
 */
using System;
using System.Runtime.Serialization;

namespace MSSqlServerBackup.Exceptions;

#pragma warning disable RCS1194
[Serializable]
public class SqlServerAuthenticationException : SQLServerBackupException
{
    public SqlServerAuthenticationException() : base("SQL Server authentication failed")
    {
    }

    public SqlServerAuthenticationException(Exception innerException) : base("SQL Server authentication failed", innerException)
    {
    }

    public SqlServerAuthenticationException(string message) : base(message)
    {
    }

    public SqlServerAuthenticationException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
