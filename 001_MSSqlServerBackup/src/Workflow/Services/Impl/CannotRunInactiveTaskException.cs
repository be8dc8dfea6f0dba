/*
 * Serializable exception with the usual message, inner-exception and serialization constructors,
 * plus one that stores a multi-database task's remote id; the protected constructor rebuilds the
 * base Exception state through the standard serialization path.
 */
using System;
using System.Runtime.Serialization;

namespace MSSqlServerBackup.Workflow.Services.Impl
{
    [Serializable]
    public class CannotRunInactiveTaskException : Exception
    {
        private long multiDbTaskRemoteId;

        public CannotRunInactiveTaskException()
        {
        }

        public CannotRunInactiveTaskException(long multiDbTaskRemoteId)
        {
            this.multiDbTaskRemoteId = multiDbTaskRemoteId;
        }

        public CannotRunInactiveTaskException(string message) : base(message)
        {
        }

        public CannotRunInactiveTaskException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected CannotRunInactiveTaskException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
