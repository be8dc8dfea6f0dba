/*
 * Carries the RidExpiredError code with either a caller message or a resource default, and it can
 * be rebuilt from serialized data through its protected constructor.
 */
using Dalnerix.SSO.Client.Properties;
using System;
using System.Runtime.Serialization;

namespace Dalnerix.SSO.Client.Exceptions.SSO
{
    /// <summary>
    /// Indicates that specified rid has expired.
    /// </summary>
    [Serializable]
    public class RidExpiredException : SSOClientException
    {
        protected RidExpiredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public RidExpiredException(string message)
            : base(message, COMErrorCodes.RidExpiredError)
        {
        }

        /// <summary>
        /// Without arguments, the message comes from Resource.RidExpiredMessage.
        /// </summary>
        public RidExpiredException()
            : base(Resource.RidExpiredMessage, COMErrorCodes.RidExpiredError)
        {
        }
    }
}
