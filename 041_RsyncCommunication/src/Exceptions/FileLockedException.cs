/*
 * RSyncServerInternalException built from a received error package, whose code and id the base
 * stores in Data; it adds no members of its own.
 */
using System.Runtime.Serialization;
using RSyncLib.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class FileLockedException : RSyncServerInternalException
    {
        #region Constructor
        public FileLockedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        public FileLockedException(ErrorPackageRecievedException baseException) : base(baseException)
        {

        }
        #endregion
    }
}
