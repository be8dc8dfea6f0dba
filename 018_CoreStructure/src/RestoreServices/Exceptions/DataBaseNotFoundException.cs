/*
 * Signals a missing database, either bare with the default message or with caller text and a
 * wrapped cause.
 */
using System;

namespace CoreStructure.RestoreServices.Exceptions
{
    public class DataBaseNotFoundException : Exception
    {
        public DataBaseNotFoundException()
            : base()
        { }

        public DataBaseNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
