/*
 * Reports rejected credentials under the invalid-credentials error code, with either a caller
 * message or a default resource message; the protected constructor rebuilds it from serialized
 * data.
 */
using Dalnerix.SSO.Client.Properties;
using System;
using System.Runtime.Serialization;

namespace Dalnerix.SSO.Client.Exceptions.SSO
{
    [Serializable]
    public class InvalidCredentialsException : SSOClientException
    {
        protected InvalidCredentialsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public InvalidCredentialsException(string message) : base(message, COMErrorCodes.InvalidCredentialsError)
        {
        }

        public InvalidCredentialsException() : base(Resource.InvalidCredentialsExceptionMessage, COMErrorCodes.InvalidCredentialsError)
        {

        }
    }
}
