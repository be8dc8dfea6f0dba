/*
 * Adds no state of its own: the error-package constructor defers to RSyncServerInternalException,
 * which records ErrorCode and ErrorId in Data. The serialization constructor is public.
 */
using RSyncLib.Exceptions;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class ScheduleNotFoundException : RSyncServerInternalException
    {
        #region Constructor
        public ScheduleNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ScheduleNotFoundException(ErrorPackageRecievedException baseException) : base(baseException)
        {
        }
        #endregion
    }
}
