/*
 * Base for source-path access errors whose message is formatted from the path and, optionally,
 * detail text. The first template takes only the path; the second adds a detail taken from caller
 * text or from the inner exception's message. Formatting uses the path object's string form.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace CoreStructure.SourceAccess.Exceptions
{
    [Serializable]
    public class SourceAccessException : Exception
    {
        const string SourceAccessExceptionMessage = "Wystąpił błąd w dostępie do ścieżki: {0}.";
        const string SourceAccessExceptionMessage1 = "Wystąpił błąd w dostępie do ścieżki: {0}, {1}";


        public SourceAccessException(IBardLocalPath path) : base(string.Format(SourceAccessExceptionMessage, path))
        {
        }

        public SourceAccessException(IBardLocalPath path, string message) : base(string.Format(SourceAccessExceptionMessage1, path, message))
        {
        }
        public SourceAccessException(IBardLocalPath path, string message, Exception innerException) : base(string.Format(SourceAccessExceptionMessage1, path, message), innerException)
        {
        }

        /// <summary>
        /// Uses the inner exception's own message as the detail, so both texts appear together.
        /// </summary>
        public SourceAccessException(IBardLocalPath path, Exception innerException) : base(string.Format(SourceAccessExceptionMessage1, path, innerException.Message), innerException)
        {
        }

        /// <summary>
        /// Rewraps another source-access error, copying its message unchanged and keeping it as the
        /// inner exception.
        /// </summary>
        public SourceAccessException(SourceAccessException innerException) : base(innerException.Message, innerException)
        { }

        protected SourceAccessException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
