/*
 * Source-side file-not-found error mirroring DirectoryNotFoundException; the path always goes into
 * the base message, optionally with text or a wrapped cause.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace CoreStructure.SourceAccess.Exceptions
{
    [Serializable]
    public class FileNotFoundException : SourceAccessException
    {
        public FileNotFoundException(IBardLocalPath localPath) : base(localPath)
        {

        }

        public FileNotFoundException(IBardLocalPath localPath, string message) : base(localPath, message)
        {

        }

        public FileNotFoundException(IBardLocalPath localPath, Exception innerException) : base(localPath, innerException)
        {

        }

        public FileNotFoundException(IBardLocalPath localPath, string message, Exception innerException) : base(localPath, message, innerException)
        {

        }

        /// <summary>
        /// Lets the runtime rebuild the exception from serialization data.
        /// </summary>
        protected FileNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
