/*
 * Reports a certificate configuration problem under a single error code, with either a caller
 * message or a default resource message.
 */
using Dalnerix.SSO.Client.Properties;
using System;
using System.Runtime.Serialization;

namespace Dalnerix.SSO.Client.Exceptions.SSO
{
    [Serializable]
    public class CertificateConfigurationException : SSOClientException
    {
        protected CertificateConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// The default message comes from the resource entry
        /// CertificateAlreadyAddedExceptionMessage.
        /// </summary>
        public CertificateConfigurationException()
            : base(Resource.CertificateAlreadyAddedExceptionMessage, COMErrorCodes.CertificateConfigurationError)
        {
        }

        public CertificateConfigurationException(string message)
            : base(message, COMErrorCodes.CertificateConfigurationError)
        {
        }
    }

}
