/*
 * Base for exceptions that wrap an ErrorPackageRecievedException. Both public constructors end in
 * the two-argument one, which stores the received package's ErrorCode and ErrorId in Data for
 * handlers to read.
 */
using RSyncLib.Exceptions;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class RSyncServerInternalException : RSyncException
    {
        #region Constructor
        protected RSyncServerInternalException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        public RSyncServerInternalException(ErrorPackageRecievedException innerException) : this(string.Empty, innerException)
        {            
        }

        public RSyncServerInternalException(string message,ErrorPackageRecievedException innerException):base(message,innerException)
        {
            // Dereferences innerException, so a null argument throws NullReferenceException here.
            Data["ErrorCode"] = innerException.RecievedPackage.ErrorCode;
            Data["ErrorId"] = innerException.RecievedPackage.ErrorId;
        }
        #endregion
    }
}
