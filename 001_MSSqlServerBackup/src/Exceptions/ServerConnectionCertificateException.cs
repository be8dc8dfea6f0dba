/*
 * Signals a SQL Server connection failure tied to the server certificate. It derives from the
 * module's backup exception, so a handler that catches that base type also catches it, with or
 * without a wrapped cause.
 */
using MSSqlServerBackup.Workflow.Services.Impl;
using System;
using System.Runtime.Serialization;

namespace MSSqlServerBackup.Exceptions
{
    public class ServerConnectionCertificateException : SQLServerBackupException
    {
        public ServerConnectionCertificateException(string message)
            : base(message)
        {
        }

        public ServerConnectionCertificateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ServerConnectionCertificateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
