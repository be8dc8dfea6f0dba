/*
 * Signals a temporarily blocked account with a fixed resource message and the blocked-account
 * error code; the protected constructor rebuilds it from serialized data.
 */
using Dalnerix.SSO.Client.Properties;
using System;
using System.Runtime.Serialization;

namespace Dalnerix.SSO.Client.Exceptions.SSO
{
    [Serializable]
    public class AccountTemporaryBlockedException : SSOClientException
    {
        protected AccountTemporaryBlockedException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        public AccountTemporaryBlockedException() : base(Resource.AccountTemporaryBlockedMessage, COMErrorCodes.AccountTemporaryBlockedError)
        { }
    }
}
