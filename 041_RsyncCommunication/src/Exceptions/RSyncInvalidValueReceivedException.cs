/*
 * RSyncException whose message is built from a received value's name, the value itself and an
 * explanation, with no inner exception.
 */
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class RSyncInvalidValueReceivedException : RSyncException
    {
        #region Constructor
        public RSyncInvalidValueReceivedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        public RSyncInvalidValueReceivedException(string valueName,object value,string explanatoryMessage):base(BuildMessage(valueName, value,explanatoryMessage),null)
        {
        }

        
        #endregion
        #region Static methods
        /// <summary>
        /// Example: "size", 5 and "Must be positive." yield RSyncProtocolInvalidValueReceived
        /// "size"=5. Must be positive. A null value is printed as null.
        /// </summary>
        private static string BuildMessage(string valueName,object value, string explanatoryMessage)
        {
            return "RSyncProtocolInvalidValueReceived \"" + valueName + "\"=" + (value==null?"null":value.ToString()) + ". " + explanatoryMessage;
        }
        #endregion
    }
}
