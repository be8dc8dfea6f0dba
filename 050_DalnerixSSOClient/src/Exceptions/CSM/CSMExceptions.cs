/*
 * Exceptions for the Communication and Social Media API, all derived from one abstract base that
 * supplies a default message and the general CSM error code when the caller gives none. Each
 * concrete type fixes its own COM error code. The overloads taking an Error also keep the server's
 * error object. CSMResponseValidator chooses among these types by the server's response code.
 */
using Dalnerix.SSO.Client.Communication.Responses;
using Dalnerix.SSO.Client.Properties;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Dalnerix.SSO.Client.Exceptions.CSM
{
    [Serializable]
    public abstract class CSMClientException : ClientException
    {
        /// <summary>
        /// This is the only base overload that stores a server Error; the other overloads leave the
        /// Error property null.
        /// </summary>
        protected CSMClientException(string message, int errCode, Error error) : base(message, errCode, error) { }
        protected CSMClientException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected CSMClientException(string message) : base(message, COMErrorCodes.CSMGeneralError)
        {
        }

        /// <summary>
        /// This overload sets no error code of its own.
        /// </summary>
        protected CSMClientException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected CSMClientException(string message, int errCode) : base(message, errCode)
        {
        }

        protected CSMClientException() : base(Resource.CSMExceptionMessage, COMErrorCodes.CSMGeneralError)
        {

        }

        protected CSMClientException(int errCode) : base(Resource.CSMExceptionMessage, errCode)
        { }
    }

    [Serializable]
    public class CSMUnexpectedErrorException : CSMClientException
    {
        /// <summary>
        /// Being parameterless, this constructor lets the type fill ExceptionRecorder's new()
        /// constraint on its unexpected-exception type parameter.
        /// </summary>
        public CSMUnexpectedErrorException() : base(Resource.UnexpectedErrorExceptionMessage, COMErrorCodes.CSMUnexpectedError)
        { }

        public CSMUnexpectedErrorException(string message)
            : base(message, COMErrorCodes.CSMUnexpectedError)
        {
        }

        /// <summary>
        /// Routes through the base overload that takes an inner exception, so no CSM error code is
        /// set here.
        /// </summary>
        public CSMUnexpectedErrorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// CSMResponseValidator throws this form for the UnexpectedError code and for any code it
        /// does not recognize.
        /// </summary>
        public CSMUnexpectedErrorException(string message, Error error) : base(message, COMErrorCodes.CSMUnexpectedError, error) { }


        public CSMUnexpectedErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    [Serializable]
    public class InvalidAvatarException : CSMClientException
    {
        public InvalidAvatarException(string message)
            : base(message, COMErrorCodes.CSMInvalidAvatarError)
        {
        }

        /// <summary>
        /// CSMResponseValidator throws this form when the server reports the InvalidFormat code.
        /// </summary>
        public InvalidAvatarException(string message, Error error)
            : base(message, COMErrorCodes.CSMInvalidAvatarError, error)
        {
        }

        public InvalidAvatarException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    [Serializable]
    public class InvalidAvatarSizeException : CSMClientException
    {
        /// <summary>
        /// Builds the message from CSMConstants.AvatarSizes joined with ", ", so sizes 32 and 64
        /// would end the message with "32, 64".
        /// </summary>
        public InvalidAvatarSizeException() : base($"Niepoprawny rozmiar. Wspierane rozmiary to: {string.Join(", ", CSMConstants.AvatarSizes.Select(x => x.ToString()).ToArray())}", COMErrorCodes.CSMInvalidAvatarSizeError)
        { }

        public InvalidAvatarSizeException(string message)
            : base(message, COMErrorCodes.CSMInvalidAvatarSizeError)
        {
        }

        public InvalidAvatarSizeException(string message, Error error)
            : base(message, COMErrorCodes.CSMInvalidAvatarSizeError, error)
        {
        }

        public InvalidAvatarSizeException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    [Serializable]
    public class UserNotFoundException : CSMClientException
    {
        /// <summary>
        /// Requires the server's Error; CSMResponseValidator throws this form for the UserNotFound
        /// code.
        /// </summary>
        public UserNotFoundException(string message, Error error)
            : base(message, COMErrorCodes.CSMUserNotFoundError, error)
        {
        }

        public UserNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
