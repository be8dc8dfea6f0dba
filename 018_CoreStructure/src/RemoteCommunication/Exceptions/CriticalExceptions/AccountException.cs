/*
 * A serializable CriticalException subtype. It forwards message, inner-exception and
 * deserialization constructors to its base and adds no state, so catching it also catches its
 * derived exceptions.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions
{
    [Serializable]
    public class AccountException : CriticalException
    {
        public AccountException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public AccountException(string message)
            : base(message)
        {
        }

        public AccountException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
