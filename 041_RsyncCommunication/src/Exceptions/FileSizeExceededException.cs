/*
 * RSyncServerInternalException raised from an error package; the base records the error code and
 * id in Data. Its serialization constructor is protected, unlike several of its siblings.
 */
using RSyncLib.Exceptions;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class FileSizeExceededException : RSyncServerInternalException
    {
        #region Constructor
        public FileSizeExceededException(ErrorPackageRecievedException innerException) : base(innerException)
        {
        }
        protected FileSizeExceededException(SerializationInfo info,StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
