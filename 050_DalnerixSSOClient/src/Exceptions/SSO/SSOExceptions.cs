/*
 * Provides the SSO-side exception hierarchy: an abstract SSOClientException that defaults to the
 * SSO general error code, an unexpected-error type, and a type for rejected security tokens.
 * Concrete types fix their own error codes, and only the overloads taking an Error keep a server
 * error object.
 */
using Dalnerix.SSO.Client.Communication.Responses;
using Dalnerix.SSO.Client.Properties;
using System;
using System.Runtime.Serialization;

namespace Dalnerix.SSO.Client.Exceptions.SSO
{
    [Serializable]
    public abstract class SSOClientException : ClientException
    {
        /// <summary>
        /// Only this overload stores a server Error; the others leave it null.
        /// </summary>
        protected SSOClientException(string message, int errCode, Error error) : base(message, errCode, error) { }

        protected SSOClientException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected SSOClientException(string message)
            : base(message, COMErrorCodes.SSOGeneralError)
        {
        }

        /// <summary>
        /// Goes through the base overload that takes an inner exception, which sets no SSO error
        /// code.
        /// </summary>
        protected SSOClientException(string message, Exception innnerException)
            : base(message, innnerException)
        {
        }

        protected SSOClientException(string message, int errCode)
            : base(message, errCode)
        {
        }

        protected SSOClientException() : base(Resource.SSOExceptionMessage, COMErrorCodes.SSOGeneralError)
        {
        }

        /// <summary>
        /// Keeps the default resource message while letting a subclass choose the error code.
        /// </summary>
        protected SSOClientException(int errCode) : base(Resource.SSOExceptionMessage, errCode) { }
    }

    [Serializable]
    public class SSOUnexpectedErrorException : SSOClientException
    {
        /// <summary>
        /// Being parameterless, this constructor lets the type fill ExceptionRecorder's new()
        /// constraint on its unexpected-exception type parameter.
        /// </summary>
        public SSOUnexpectedErrorException() : base(Resource.UnexpectedErrorExceptionMessage, COMErrorCodes.SSOUnexpectedError)
        { }

        public SSOUnexpectedErrorException(string message)
            : base(message, COMErrorCodes.SSOUnexpectedError)
        {
        }

        public SSOUnexpectedErrorException(string message, Exception innnerException)
            : base(message, innnerException)
        {
        }

        /// <summary>
        /// Keeps the server's Error object together with the SSO unexpected-error code.
        /// </summary>
        public SSOUnexpectedErrorException(string message, Error error) : base(message, COMErrorCodes.SSOUnexpectedError, error) { }


        protected SSOUnexpectedErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Denotes mal security tokens: either they are invalid (have been altered) or
    /// have not been found in SSO Server.
    /// </summary>
    [Serializable]
    public class UnauthorizedOperationException : SSOClientException
    {
        protected UnauthorizedOperationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public UnauthorizedOperationException(string message)
            : base(message, COMErrorCodes.UnauthorizedOperationError)
        {
        }

        public UnauthorizedOperationException()
            : base(Resource.UnauthorizedOperationExceptionMessage, COMErrorCodes.UnauthorizedOperationError)
        { }
    }
}
