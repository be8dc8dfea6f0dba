/*
 * Wraps an ErrorPackageRecievedException under an empty message; the RSyncServerInternalException
 * base lifts the package's ErrorCode and ErrorId into Data. The serialization constructor is
 * public.
 */
using RSyncLib.Exceptions;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class FileAlreadyExistsException : RSyncServerInternalException
    {
        #region Constructor
        public FileAlreadyExistsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public FileAlreadyExistsException(ErrorPackageRecievedException baseException) : base(baseException)
        {

        }
        #endregion
    }
}
