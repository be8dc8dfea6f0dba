/*
 * Log-on failure based on LogOnFailedException. The serialization constructor is public and the
 * message constructor is protected, so outside code cannot create one from a message.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.RemoteCommunication.Exceptions;

namespace CoreStructure.Communication.WebServices.Exceptions
{
    [Serializable]
    public class WebServiceLogOnFailedException : LogOnFailedException
    {
        public WebServiceLogOnFailedException(
            SerializationInfo info,
            StreamingContext context) : base(info, context){}

        protected WebServiceLogOnFailedException(string message) : base(message)
        {}
    }
}
