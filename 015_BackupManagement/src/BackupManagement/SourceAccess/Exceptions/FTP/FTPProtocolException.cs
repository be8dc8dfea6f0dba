    /*
     * Exception for FTP error replies that have no narrower mapping, and for listings in which no
     * line parsed.
     */
    using System;
    using System.Runtime.Serialization;
    using GarraNia.Paths;

    namespace BackupManagement.SourceAccess.Exceptions.FTP
    {
	    [Serializable]
	    class FTPProtocolException : SourceAccessException
        {
            private const string FTPProtocolExceptionMessage = "Wystąpił błąd protokołu FTP: {0}";

            /// <summary>
            /// Wraps the server text in this class's own format before the base adds its path
            /// prefix, so the message carries two prefixes; the two-argument form passes its text
            /// unwrapped.
            /// </summary>
            public FTPProtocolException(IBardLocalPath localPath, string message, Exception innerException) : base(localPath, string.Format(FTPProtocolExceptionMessage, message), innerException)
            {
            }

            public FTPProtocolException(IBardLocalPath localPath, string message) : base(localPath, message)
            {
            }

            protected FTPProtocolException(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }
        }
    }
