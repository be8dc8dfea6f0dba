/*
 * Server error wrapper built from an ErrorPackageRecievedException; the
 * RSyncServerInternalException base copies that package's error code and id into Data. Its
 * serialization constructor is protected.
 */
using RSyncLib.Exceptions;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class DatabaseBackupsNumberExceededException:RSyncServerInternalException
    {
        #region Constructor
        public DatabaseBackupsNumberExceededException(ErrorPackageRecievedException innerException) : base(innerException)
        {
        }
        protected DatabaseBackupsNumberExceededException(SerializationInfo info, StreamingContext context) : base(info,context)
        {
        }

        #endregion
    }
}
