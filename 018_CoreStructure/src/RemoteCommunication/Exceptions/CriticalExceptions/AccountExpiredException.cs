/*
 * An AccountException whose message is the fixed text AEE_AccountExpired unless it is
 * deserialized. The inner-exception overload keeps the cause, and a catch for AccountException
 * also takes this type.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions
{
    [Serializable]
    public class AccountExpiredException : AccountException
    {
        public AccountExpiredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public AccountExpiredException() : base("AEE_AccountExpired")
        {
        }

        public AccountExpiredException(Exception innerException) : base("AEE_AccountExpired", innerException)
        {
        }
    }
}
