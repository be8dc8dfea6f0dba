/*
 * Signals a bad database name; it carries only the default Exception message.
 */
using System;

namespace CoreStructure.RestoreServices.Exceptions 
{
    public class BadDatabaseNameException : Exception
    {
        public BadDatabaseNameException() : base() { }
    }
}
