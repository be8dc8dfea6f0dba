/*
 * Placed in this namespace but derived from RemoteFileSystemException rather than directly from
 * CriticalException. Its message is fixed to ONAE_OperationNotAllowedException, with no
 * inner-exception overload.
 */
using CoreStructure.RemoteCommunication.Exceptions.RemoteFileSystemExceptions;
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions
{
    [Serializable]
    public class OperationNotAllowedException : RemoteFileSystemException
    {
        public OperationNotAllowedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public OperationNotAllowedException() : base("ONAE_OperationNotAllowedException")
        {
        }
    }
}
