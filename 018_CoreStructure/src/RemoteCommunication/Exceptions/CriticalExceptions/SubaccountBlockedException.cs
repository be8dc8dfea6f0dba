/*
 * Serializable critical exception for a blocked subaccount.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions
{
    [Serializable()]
    public class SubaccountBlockedException : CriticalException
    {
        #region Serialization
        public SubaccountBlockedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
        #endregion

        /// <summary>
        /// Without arguments, the message is the fixed text "AccountBlockedHeader". The
        /// two-argument form keeps the caller's message and inner exception.
        /// </summary>
        public SubaccountBlockedException() : base("AccountBlockedHeader") { }
        public SubaccountBlockedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
