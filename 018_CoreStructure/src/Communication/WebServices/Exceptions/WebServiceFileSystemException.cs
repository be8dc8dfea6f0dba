/*
 * Base class for web-service file errors. Its three constructors pass serialization data, a
 * message, or a message with an inner exception straight to RemoteFileSystemException and add no
 * state.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.RemoteCommunication.Exceptions.RemoteFileSystemExceptions;

namespace CoreStructure.Communication.WebServices.Exceptions
{
    [Serializable]
    public class WebServiceFileSystemException : RemoteFileSystemException
    {
        public WebServiceFileSystemException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public WebServiceFileSystemException(string message) : base(message)
        {
        }

        public WebServiceFileSystemException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
