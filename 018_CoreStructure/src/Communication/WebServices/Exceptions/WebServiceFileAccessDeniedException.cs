/*
 * Access-denied file-system exception. It can only be built from serialization data, which passes
 * through WebServiceFileSystemException to RemoteFileSystemException.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.RemoteCommunication.Exceptions.RemoteFileSystemExceptions;

namespace CoreStructure.Communication.WebServices.Exceptions
{
    [Serializable]
    public class WebServiceFileAccessDeniedException : WebServiceFileSystemException
    {
        public WebServiceFileAccessDeniedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
