/*
 * RSyncServerInternalException built from any error package; the base still copies the received
 * ErrorCode and ErrorId into Data, so the raw code stays available to handlers.
 */
using RSyncLib.Exceptions;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class UnknownServerErrorCodeException : RSyncServerInternalException
    {
        #region Constructor
        protected UnknownServerErrorCodeException(SerializationInfo info, StreamingContext context):base(info,context)
        {
        }

        public UnknownServerErrorCodeException(ErrorPackageRecievedException baseException) : base(baseException)
        {
        }
        #endregion
    }
}
