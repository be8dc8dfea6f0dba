/*
 * RSyncException raised with an empty message around an inner exception, plus the serialization
 * constructor; it adds no data of its own.
 */
using System;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class ConnectionOpeningException : RSyncException
    {
        #region Constructor
        public ConnectionOpeningException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ConnectionOpeningException(Exception innerException) : base(string.Empty, innerException)
        {
        }
        #endregion
    }
}
