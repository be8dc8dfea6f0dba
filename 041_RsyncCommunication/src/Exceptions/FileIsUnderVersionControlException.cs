/*
 * Thin RSyncServerInternalException: its only work is the base's copying of the received package's
 * ErrorCode and ErrorId into Data under an empty message.
 */
using RSyncLib.Exceptions;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class FileIsUnderVersionControlException:RSyncServerInternalException
    {
        #region Constructor
        public FileIsUnderVersionControlException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public FileIsUnderVersionControlException(ErrorPackageRecievedException baseException):base(baseException)
        {

        }
        #endregion
    }
}
