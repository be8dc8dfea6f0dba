/*
 * Common root of the client's exceptions. It derives from COMException, so each exception carries
 * an integer error code as its HRESULT, and it can also keep the server's Error object.
 */
using Dalnerix.SSO.Client.Communication.Responses;
using Dalnerix.SSO.Client.Properties;
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Dalnerix.SSO.Client.Exceptions
{
    [Serializable]
    public abstract class ClientException : COMException
    {
        /// <summary>
        /// Set only by the constructor that takes an Error; every other construction path leaves it
        /// null.
        /// </summary>
        public Error Error { get; private set; }

        protected ClientException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected ClientException(string message) : base(message, COMErrorCodes.GeneralError)
        {
        }

        protected ClientException(string message, int errCode) : base(message, errCode)
        {
        }

        protected ClientException(string message, Exception innnerException) : base(message, innnerException)
        {
        }

        /// <summary>
        /// Falls back to the SSO resource message and the general error code.
        /// </summary>
        protected ClientException() : base(Resource.SSOExceptionMessage, COMErrorCodes.GeneralError)
        {
        }

        protected ClientException(string message, int errCode, Error error) : base(message, errCode)
        {
            this.Error = error;
        }
    }
}
