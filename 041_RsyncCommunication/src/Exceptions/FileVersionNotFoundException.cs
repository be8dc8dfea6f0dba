/*
 * Wraps a received error package through RSyncServerInternalException, so the server's ErrorCode
 * and ErrorId end up in Data; deserialization stays protected.
 */
using RSyncLib.Exceptions;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class FileVersionNotFoundException : RSyncServerInternalException
    {
        #region Constructor
        protected FileVersionNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public FileVersionNotFoundException(ErrorPackageRecievedException baseException) : base(baseException)
        {
        }
        #endregion
    }
}
