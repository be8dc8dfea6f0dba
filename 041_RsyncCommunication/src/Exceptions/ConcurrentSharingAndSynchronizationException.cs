/*
 * RemoteException subtype with three constructors: one takes an ErrorPackageRecievedException and
 * hands it straight to the RemoteException base, one takes no arguments and uses an empty message,
 * and one restores serialized data.
 */
using RSyncLib.Exceptions;
using System.Runtime.Serialization;
using CoreStructure.RemoteCommunication.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class ConcurrentSharingAndSynchronizationException : RemoteException
    {
        #region Constructor
        public ConcurrentSharingAndSynchronizationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ConcurrentSharingAndSynchronizationException(ErrorPackageRecievedException baseException)
            : base(baseException)
        {
        }

        public ConcurrentSharingAndSynchronizationException()
            : base("")
        {
        }
        #endregion
    }
}
