/*
 * Protocol exception for a stream that ends in the middle of a read.
 */
using System;
using System.Runtime.Serialization;

namespace RSyncLib.Exceptions
{
    [Serializable]
    public class StreamEndedUnexpectedlyException : RSyncProtocolException
    {
        protected StreamEndedUnexpectedlyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public StreamEndedUnexpectedlyException() : base("End of stream encountered while trying to read data. ")
        {
        }

        /// <summary>
        /// The extra text is appended straight after "Message" with no separator, so "x" gives
        /// "...data. Messagex".
        /// </summary>
        public StreamEndedUnexpectedlyException(string addionalMessage) : base("End of stream encountered while trying to read data. Message" + addionalMessage)
        {

        }
    }
}
