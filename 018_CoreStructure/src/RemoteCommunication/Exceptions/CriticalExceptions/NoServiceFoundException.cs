/*
 * Serializable critical exception raised when no service is found.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions
{
    [Serializable()]
    public class NoServiceFoundException : CriticalException
    {
        #region Serialization
        public NoServiceFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
        #endregion

        /// <summary>
        /// The parameterless form always uses the fixed text "AccountSuspendedHeader" as its
        /// message. The other form lets callers set the message and the cause.
        /// </summary>
        public NoServiceFoundException() : base("AccountSuspendedHeader") { }
        public NoServiceFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
