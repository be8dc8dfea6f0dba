/*
 * Signals missing credentials; only the default Exception message is available.
 */
using System;

namespace CoreStructure.RestoreServices.Exceptions 
{
    public class NoCredentialsException : Exception
    {
        public NoCredentialsException() : base() { }

    }
}
