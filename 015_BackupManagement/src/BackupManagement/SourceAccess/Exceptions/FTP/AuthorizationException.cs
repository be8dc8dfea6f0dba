using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace BackupManagement.SourceAccess.Exceptions.FTP
{
    /// <summary>
    /// The FTP server refused the login (not logged in) for the given path.
    /// </summary>
    [Serializable]
    class AuthorizationException : SourceAccessException
    {
        public AuthorizationException(IBardLocalPath localPath) : base(localPath)
        {
        }

        protected AuthorizationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
