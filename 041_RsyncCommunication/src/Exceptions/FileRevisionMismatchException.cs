/*
 * Calls the base's message overload with an empty string directly. That leaves the same state as
 * the single-argument form: an empty message, with ErrorCode and ErrorId in Data.
 */
using System.Runtime.Serialization;
using RSyncLib.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class FileRevisionMismatchException : RSyncServerInternalException
    {
        #region Constructor
        public FileRevisionMismatchException(SerializationInfo info, StreamingContext context) : base(info,context)
        {
        }

        public FileRevisionMismatchException(ErrorPackageRecievedException baseException) : base("",baseException)
        {

        }
        #endregion
    }
}
