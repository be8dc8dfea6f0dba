/*
 * Reports that a file-system element could not be found, as an ArgumentException, identified by a
 * numeric id, a remote path or a caller-supplied message. Every id-based constructor builds its
 * text through the private BuildMessage helpers, and the path-based ones embed the path's ToString
 * in a fixed message. It stays serializable through the protected deserialization constructor.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.CachedFileSystem.Exception
{
    [Serializable]
    public class FileSystemElementNotFoundException : ArgumentException
    {
        protected FileSystemElementNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public FileSystemElementNotFoundException(ulong id)
            : base(BuildMessage(id))
        {
        }

        public FileSystemElementNotFoundException(ulong id, System.Exception innerException)
            : base(BuildMessage(id), innerException)
        {
        }

        /// <summary>
        /// Uses the id-based message with extendedMessage appended after a space.
        /// </summary>
        public FileSystemElementNotFoundException(ulong id, string extendedMessage)
            : base(BuildMessage(id, extendedMessage))
        {
        }

        public FileSystemElementNotFoundException(string message)
            : base(message)
        {
        }

        public FileSystemElementNotFoundException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The message embeds remotePath through its ToString, so the path object decides how it
        /// appears.
        /// </summary>
        public FileSystemElementNotFoundException(IBardVisualRemotePath remotePath) : base($"Nie znaleziono elementu {remotePath} na dysku galraRix")
        {
        }

        public FileSystemElementNotFoundException(IBardVisualRemotePath remotePath, System.Exception innerException) : base($"Nie znaleziono elementu {remotePath} na dysku galraRix", innerException)
        {
            
        }
        private static string BuildMessage(ulong id)
        {
			return string.Format("FSENFE_Error", id);
        }

        /// <summary>
        /// Joins the single-argument message and extendedMessage with one space, so a null
        /// extendedMessage leaves a trailing space.
        /// </summary>
        private static string BuildMessage(ulong id, string extendedMessage)
        {
            return $"{BuildMessage(id)} {extendedMessage}";
        }

    }
}
