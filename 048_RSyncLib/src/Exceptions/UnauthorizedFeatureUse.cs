/*
 * Protocol exception for use of a feature that is not permitted. It carries only a message.
 */
using System;
using System.Runtime.Serialization;

namespace RSyncLib.Exceptions
{
    [Serializable]
    public class UnauthorizedFeatureUse : RSyncProtocolException
    {
        protected UnauthorizedFeatureUse(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public UnauthorizedFeatureUse(string message) : base(message)
        {
        }
    }
}
