/*
 * Remote exception whose only constructor takes serialization data, so it can only be built from
 * SerializationInfo and StreamingContext.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.RemoteCommunication.Exceptions;

namespace CoreStructure.Communication.WebServices.Exceptions
{
    [Serializable]
    public class SSOFailedException : RemoteException
    {
        public SSOFailedException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
