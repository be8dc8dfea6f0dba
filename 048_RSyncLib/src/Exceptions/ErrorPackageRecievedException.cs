/*
 * Raised when an error package arrives in place of an expected package. Its message shows the
 * error code and the Guid in upper case.
 */
using System;
using System.Runtime.Serialization;
using RSyncLib.DataPackages;

namespace RSyncLib.Exceptions
{
    [Serializable]
    public class ErrorPackageRecievedException : RSyncProtocolException
    {
        /// <summary>
        /// This field is not serialized, so RecievedPackage is null after deserialization and only
        /// the message survives.
        /// </summary>
        [NonSerialized]
        private ErrorInfoPackage _recievedPackage;

        protected ErrorPackageRecievedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ErrorPackageRecievedException(ErrorInfoPackage recievedPackage)
            : base(string.Format("Error Package Recieved.\nErrorCode: {0}\nGUID: {1}",
                                  recievedPackage.ErrorCode, recievedPackage.ErrorId.ToString().ToUpper()))
        {
            _recievedPackage = recievedPackage;
        }

        public ErrorInfoPackage RecievedPackage => _recievedPackage;
    }
}
