/*
 * Source-side directory-not-found error; every constructor passes the path to
 * SourceAccessException, which builds the message from the path and optional text or cause.
 */
using GarraNia.Paths;
using System;
using System.Runtime.Serialization;

namespace CoreStructure.SourceAccess.Exceptions
{
    [Serializable]
    public class DirectoryNotFoundException : SourceAccessException
    {
        public DirectoryNotFoundException(IBardLocalPath localPath) : base(localPath)
        {

        }

        public DirectoryNotFoundException(IBardLocalPath localPath, string message) : base(localPath, message)
        {

        }

        public DirectoryNotFoundException(IBardLocalPath localPath, Exception innerException) : base(localPath, innerException)
        {

        }

        public DirectoryNotFoundException(IBardLocalPath localPath, string message, Exception innerException) : base(localPath, message, innerException)
        {

        }

        /// <summary>
        /// Lets the runtime rebuild the exception from serialization data.
        /// </summary>
        protected DirectoryNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
