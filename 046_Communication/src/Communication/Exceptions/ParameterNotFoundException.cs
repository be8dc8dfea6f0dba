/*
 * Exception type that only forwards the given message to Exception.
 */
using System;

namespace Communication.Exceptions
{
    public class ParameterNotFoundException : Exception
    {
        public ParameterNotFoundException(string message) : base(message) {
        }
    }
}
