/*
 * Source-access error raised when a directory is missing. It carries the IBardLocalPath involved,
 * and every constructor passes its arguments unchanged to SourceAccessException.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace BackupManagement.SourceAccess.Exceptions.Common
{
    [Serializable]
    class DirectoryNotFoundException : SourceAccessException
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
        /// The serialization constructor, which rebuilds the exception from SerializationInfo when
        /// a [Serializable] instance is deserialized.
        /// </summary>
        protected DirectoryNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
