/*
 * Exception that wraps whatever failure ended a download, keeping it as the inner exception.
 */
namespace FileDownload.Exceptions
{
    using System;

    public class DownloadErrorException : Exception
    {
        public DownloadErrorException(Exception inner)
            : base("Error occurred during download!", inner)
        {
        }
    }
}
