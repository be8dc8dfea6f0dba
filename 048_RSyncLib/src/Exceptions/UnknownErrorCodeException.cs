/*
 * Holds an error code that could not be mapped. It derives from Exception directly, so catching
 * RSyncProtocolException does not catch it.
 */
using System;
using System.Runtime.Serialization;

namespace RSyncLib.Exceptions
{
    [Serializable]
    public class UnknownErrorCodeException : Exception
    {
        private int _unknownErrorCode;
        /// <summary>
        /// This constructor only forwards to the base, which leaves UnknownErrorCode at 0.
        /// </summary>
        protected UnknownErrorCodeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public int UnknownErrorCode => _unknownErrorCode;

        public UnknownErrorCodeException(int errorCode)
        {
            _unknownErrorCode = errorCode;
        }
    }
}
