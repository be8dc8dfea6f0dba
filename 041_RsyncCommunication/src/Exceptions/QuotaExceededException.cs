/*
 * Server error wrapper whose single non-serialization constructor hands the error package to
 * RSyncServerInternalException, which fills Data with ErrorCode and ErrorId.
 */
using System.Runtime.Serialization;
using RSyncLib.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class QuotaExceededException : RSyncServerInternalException
    {
        #region Constructor
        public QuotaExceededException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public QuotaExceededException(ErrorPackageRecievedException baseException) : base(baseException)
        {
        }
        #endregion
    }
}
