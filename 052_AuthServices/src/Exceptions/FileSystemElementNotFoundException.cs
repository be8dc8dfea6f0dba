/*
 * Exception for a file system element that cannot be found, deriving from ArgumentException. Its
 * message comes from a numeric id, an id plus extra text, a raw string or a remote path, each with
 * an optional inner exception. The protected constructor supports serialization.
 */
using GarraNia.Paths;
using System;
using System.Runtime.Serialization;

namespace AuthServices.Exceptions
{
    [Serializable]
    public class FileSystemElementNotFoundException : ArgumentException
    {
        /// <summary>
        /// Used by serialization to rebuild the exception from stored data.
        /// </summary>
        protected FileSystemElementNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public FileSystemElementNotFoundException(ulong id) : base(BuildMessage(id))
        {
        }

        public FileSystemElementNotFoundException(ulong id, Exception innerException) : base(BuildMessage(id), innerException)
        {
        }

        public FileSystemElementNotFoundException(ulong id, string extendedMessage) : base(BuildMessage(id, extendedMessage))
        {
        }

        public FileSystemElementNotFoundException(string message) : base(message)
        {
        }

        public FileSystemElementNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Embeds the remote path's string form in a fixed sentence.
        /// </summary>
        public FileSystemElementNotFoundException(IBardVisualRemotePath remotePath) : base($"Nie znaleziono elementu {remotePath} na dysku galraRix")
        {
        }

        public FileSystemElementNotFoundException(IBardVisualRemotePath remotePath, Exception innerException) : base($"Nie znaleziono elementu {remotePath} na dysku galraRix", innerException)
        {
        }

        private static string BuildMessage(ulong id) => $"error id: {id}";
        /// <summary>
        /// Appends the extra text after a space, e.g. id 7 and "missing" give "error id: 7
        /// missing".
        /// </summary>
        private static string BuildMessage(ulong id, string extendedMessage) => $"{BuildMessage(id)} {extendedMessage}";
    }
}
