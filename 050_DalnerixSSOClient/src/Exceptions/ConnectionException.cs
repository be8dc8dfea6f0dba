/*
 * Signals a failure to reach the server, always with the connection error code; the overloads
 * differ only in how the message is built.
 */
using Dalnerix.SSO.Client.Properties;
using System;
using System.Net;

namespace Dalnerix.SSO.Client.Exceptions
{
    [Serializable]
    public class ConnectionException : ClientException
    {
        public ConnectionException(string message)
            : base(message, COMErrorCodes.ConnectionError) { }

        public ConnectionException()
            : base(Resource.SSOConnectionException, COMErrorCodes.ConnectionError)
        { }

        /// <summary>
        /// The network status is formatted into a resource message, so the message names the
        /// WebExceptionStatus value.
        /// </summary>
        public ConnectionException(WebExceptionStatus status) : base(string.Format(Resource.SSOConnectionException1, status), COMErrorCodes.ConnectionError)
        { }
    }
}
