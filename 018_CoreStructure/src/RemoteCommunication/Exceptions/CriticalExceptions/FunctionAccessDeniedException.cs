/*
 * A serializable CriticalException whose only ordinary constructor fixes the message to
 * FADE_FunctionAccessDenied, so callers cannot change it.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.RemoteCommunication.Exceptions.CriticalExceptions
{
    [Serializable]
    public class FunctionAccessDeniedException : CriticalException
    {
        public FunctionAccessDeniedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public FunctionAccessDeniedException() : base("FADE_FunctionAccessDenied")
        {
        }
    }
}
