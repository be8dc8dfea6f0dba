/*
 * Server-error exception with two public constructors, one with a caller message and one without.
 * Both pass the ErrorPackageRecievedException to the base, which copies ErrorCode and ErrorId into
 * Data. Deserialization is protected.
 */
using RSyncLib.Exceptions;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class FileHashInconsistentException : RSyncServerInternalException
    {
        #region Constructor
        protected FileHashInconsistentException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        public FileHashInconsistentException(ErrorPackageRecievedException innerException) : base(innerException)
        {
            
        }
        public FileHashInconsistentException(string message,ErrorPackageRecievedException innerException) : base(message,innerException)
        {

        }
        #endregion
    }
}
