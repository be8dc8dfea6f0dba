/*
 * Signals an expired session with the session-expired error code. It sits outside the CSM and SSO
 * hierarchies and derives directly from ClientException. CSMResponseValidator throws it, with the
 * server's message, for the SessionExpired code.
 */
using Dalnerix.SSO.Client.Properties;
using System;
using System.Runtime.Serialization;

namespace Dalnerix.SSO.Client.Exceptions
{
    [Serializable]
    public class SessionExpiredException : ClientException
    {
        protected SessionExpiredException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public SessionExpiredException(string message)
            : base(message, COMErrorCodes.SessionExpiredError)
        {
        }

        public SessionExpiredException()
            : base(Resource.SessionExpiredExceptionMessage, COMErrorCodes.SessionExpiredError) { }
    }

}
