/*
 * RSyncServerInternalException for one server error. Building it from the received error package
 * goes through the base, which records ErrorCode and ErrorId in Data.
 */
using System.Runtime.Serialization;
using RSyncLib.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class FileAccessDeniedException : RSyncServerInternalException
    {
        #region Constructor
        public FileAccessDeniedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        public FileAccessDeniedException(ErrorPackageRecievedException baseException) : base(baseException)
        {  }
        

        #endregion
    }
}
