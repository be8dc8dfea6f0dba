    /*
     * Exception for a source directory that could not be found, whose message the
     * SourceAccessException base builds from the path and any detail or inner exception. Inside
     * this namespace the name hides System.IO.DirectoryNotFoundException, so code that imports
     * both must qualify it.
     */
    using GarraNia.Paths;
    using System;
    using System.Runtime.Serialization;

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
            /// Restores the exception during runtime serialization, as the [Serializable] attribute
            /// requires.
            /// </summary>
            protected DirectoryNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }
        }
    }
