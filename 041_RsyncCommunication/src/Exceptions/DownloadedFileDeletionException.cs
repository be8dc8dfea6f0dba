/*
 * Derives straight from Exception rather than RemoteException and pairs two failures: the
 * exception that led to deleting FileName and the exception the deletion itself threw. The public
 * constructor uses Exception's parameterless base, so Message is the framework default.
 */
using System;
using System.Runtime.Serialization;

namespace RsyncCommunication.Exceptions
{
    public class DownloadedFileDeletionException:Exception
    {
        #region Accessors
        public string FileName { get; }
        public Exception DeletionCauseException { get; }
        public Exception DeletionException { get; }

        #endregion
        #region Constructor
        public DownloadedFileDeletionException(string fileName, Exception deletionCauseException, Exception deletionException)
        {
            this.FileName = fileName;
            this.DeletionCauseException = deletionCauseException;
            this.DeletionException = deletionException;
        }
        protected DownloadedFileDeletionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
