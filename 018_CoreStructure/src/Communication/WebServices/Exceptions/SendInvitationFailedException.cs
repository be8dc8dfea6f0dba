/*
 * Its only constructor is protected and takes serialization data, so only derived types or
 * deserialization can create it.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.Communication.WebServices.Exceptions
{
    [Serializable]
    public class SendInvitationFailedException: Exception
    {
        protected SendInvitationFailedException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) {}
    }
}
