/*
 * RSyncServerInternalException with no members of its own; the base uses an empty message and
 * keeps the error package's ErrorCode and ErrorId in Data.
 */
using System.Runtime.Serialization;
using RSyncLib.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class OperationNotPermittedException : RSyncServerInternalException
    {
        #region Constructor
        public OperationNotPermittedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public OperationNotPermittedException(ErrorPackageRecievedException innerException) : base(innerException)
        {
            
        }
        #endregion
    }
}
