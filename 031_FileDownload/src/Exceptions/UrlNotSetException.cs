/*
 * Parameterless exception type with no message or extra data of its own.
 */
using System;

namespace FileDownload.Exceptions
{
    public class UrlNotSetException : Exception
    {
        public UrlNotSetException() { }
    }
}
