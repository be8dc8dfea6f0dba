/*
 * Signals that access to a remote source location failed, carrying the affected path into the
 * SourceAccessException base. Constructors without a message argument fall back to a fixed default
 * text.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;
using JetBrains.Annotations;

namespace BackupManagement.SourceAccess.Exceptions.Common
{
    [Serializable]
    class SourceConnectionLostException : SourceAccessException
    {
        private const string SourceConnectionLostExceptionMessage = "Wystąpił problem z dostępem do zdalnej lokalizacji.";
        
        public SourceConnectionLostException([NotNull] IBardLocalPath path) : base(path, SourceConnectionLostExceptionMessage)
        {
        }

        public SourceConnectionLostException([NotNull] IBardLocalPath path, string message) : base(path, message)
        {
        }

        public SourceConnectionLostException([NotNull] IBardLocalPath path, Exception innerException) : base(path, SourceConnectionLostExceptionMessage, innerException)
        {
        }

        public SourceConnectionLostException([NotNull] IBardLocalPath path, string message, Exception innerException) : base(path, message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor, needed so this serializable exception can be rebuilt from
        /// SerializationInfo, for example when it crosses an application-domain or remoting
        /// boundary.
        /// </summary>
        protected SourceConnectionLostException([NotNull] SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
