    /*
     * Exception for a source file that could not be found; FTPSourceConnection raises it for an
     * FTP 550 reply, and its GetStatus turns it into NotExisting.
     */
    using GarraNia.Paths;
    using System;
    using System.Runtime.Serialization;

    namespace BackupManagement.SourceAccess.Exceptions.Common
    {
        [Serializable]
	    class FileNotFoundException : SourceAccessException
	    {
		    /// <summary>
		    /// Where System.IO is also imported, the names clash, so callers write
		    /// Exceptions.Common.FileNotFoundException.
		    /// </summary>
		    public FileNotFoundException(IBardLocalPath localPath) : base(localPath)
		    {
		    }

		    public FileNotFoundException(IBardLocalPath localPath, string message) : base(localPath, message)
		    {
		    }

		    public FileNotFoundException(IBardLocalPath localPath, Exception innerException) : base(localPath, innerException)
		    {
		    }

		    public FileNotFoundException(IBardLocalPath localPath, string message, Exception innerException) : base(localPath, message, innerException)
		    {
		    }

		    protected FileNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		    {
		    }
	    }
    }
