/*
 * Exception with a public parameterless constructor and the protected serialization constructor
 * used to rebuild it from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.Communication.WebServices.Exceptions
{
    [Serializable]
    public class LinkURLsNotFoundException : Exception
    {
        public LinkURLsNotFoundException()
        {}
        protected LinkURLsNotFoundException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) {}
    }
}
