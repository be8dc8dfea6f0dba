/*
 * Source-access error for a lost connection to a remote location. It keeps the affected
 * IBardLocalPath and supplies a default message when the caller gives none.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace BackupManagement.SourceAccess.Exceptions
{
    [Serializable]
    class SourceConnectionLostException : SourceAccessException
    {
        /// <summary>
        /// The default message, in Polish, used by the constructors that take no message argument.
        /// </summary>
        private const string SourceConnectionLostExceptionMessage = @"Wystąpił problem z dostępem do zdalnej lokalizacji.";

        public SourceConnectionLostException(IBardLocalPath path)
            : base(path, SourceConnectionLostExceptionMessage)
        {
        }

        public SourceConnectionLostException(IBardLocalPath path, string message) : base(path, message)
        {
        }

        /// <summary>
        /// Wrapping an inner exception still uses the default message rather than the inner
        /// exception's text.
        /// </summary>
        public SourceConnectionLostException(IBardLocalPath path, Exception innerException)
            : base(path, SourceConnectionLostExceptionMessage, innerException)
        {
        }

        public SourceConnectionLostException(IBardLocalPath path, string message, Exception innerException) : base(path, message, innerException)
        {
        }

        protected SourceConnectionLostException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
