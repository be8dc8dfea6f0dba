/*
 * Signals a missing restore process; it carries no custom message or inner exception.
 */
using System;

namespace CoreStructure.RestoreServices.Exceptions 
{
    public class RestoreProcessNotFoundException : Exception
    {

        public RestoreProcessNotFoundException() : base() { }

    }
}
