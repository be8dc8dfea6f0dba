/*
 * Server error exception that, like FileHashInconsistentException, accepts an optional message
 * alongside the ErrorPackageRecievedException. Either way the base writes the package's ErrorCode
 * and ErrorId into Data. Deserialization is protected.
 */
using System.Runtime.Serialization;
using RSyncLib.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class SynchronizationRootAlreadyExistsException : RSyncServerInternalException
    {
        #region Constructor
        protected SynchronizationRootAlreadyExistsException(SerializationInfo info, StreamingContext context) : base(info,context)
        {
        }

        public SynchronizationRootAlreadyExistsException(ErrorPackageRecievedException innerException) : base(innerException)
        {
            
        }
        public SynchronizationRootAlreadyExistsException(string message,ErrorPackageRecievedException innerException) : base(message,innerException)
        {

        }
        #endregion
    }
}
