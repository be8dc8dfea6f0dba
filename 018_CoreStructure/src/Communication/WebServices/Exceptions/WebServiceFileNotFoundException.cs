/*
 * File-not-found exception with a serialization constructor and a parameterless one that supplies
 * a fixed message string.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.Communication.WebServices.Exceptions
{
    [Serializable]
    public class WebServiceFileNotFoundException : WebServiceFileSystemException
    {
        public WebServiceFileNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Passes a fixed message string to the base class.
        /// </summary>
        public WebServiceFileNotFoundException() : base("FE_FileNotFound")
        {
        }
    }
}
