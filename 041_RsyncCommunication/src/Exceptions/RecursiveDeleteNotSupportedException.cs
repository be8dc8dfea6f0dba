/*
 * RSyncServerInternalException built from a received error package. It uses an empty message, and
 * the base stores the package's ErrorCode and ErrorId in Data for inspection.
 */
using System.Runtime.Serialization;
using RSyncLib.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class RecursiveDeleteNotSupportedException : RSyncServerInternalException
    {
        #region Constructor
        public RecursiveDeleteNotSupportedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public RecursiveDeleteNotSupportedException(ErrorPackageRecievedException baseException) : base(baseException)
        {
        }
        #endregion
    }
}
