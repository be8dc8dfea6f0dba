/*
 * Serializable exception for an expired client. It derives from the invalid-client-version
 * exception, so handlers of that type also catch it.
 */
using Languages;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions
{
    [Serializable()]
    public class ClientExpiredDetailedException : ClientVersionInvalidException
    {
        #region Serialization
        /// <summary>
        /// Used by runtime deserialization; the base restores all of the state.
        /// </summary>
        public ClientExpiredDetailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
        #endregion

        public ClientExpiredDetailedException(string message) : base(message)
        {
        }
    }
}
