/*
 * Adds nothing to RSyncServerInternalException: its ErrorPackageRecievedException constructor
 * relies on the base for the empty message and for the ErrorCode and ErrorId entries in Data.
 */
using System.Runtime.Serialization;
using RSyncLib.Exceptions;

namespace RsyncCommunication.Exceptions
{
    public class FileNotFoundOnStorageException : RSyncServerInternalException
    {
        #region Constructor

        public FileNotFoundOnStorageException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public FileNotFoundOnStorageException(ErrorPackageRecievedException baseException) : base(baseException)
        {
            
        }
        #endregion
    }
}
