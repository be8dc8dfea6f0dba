/*
 * Base of the RSyncException branch and itself a RemoteException. Its only public constructor
 * takes a message and an inner exception, which subclasses pass as empty or null.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.RemoteCommunication.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class RSyncException : RemoteException
    {
        #region Constructor
        protected RSyncException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public RSyncException(string message, Exception innerException)
            : base(message, innerException)
        { }

        #endregion
    }
}
