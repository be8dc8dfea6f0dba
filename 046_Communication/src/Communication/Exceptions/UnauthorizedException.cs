/*
 * Exception with only a parameterless constructor, so it carries the default message.
 */
using System;

namespace Communication.Exceptions
{
    public class UnauthorizedException : Exception
    {
        public UnauthorizedException()
        {
        }
    }
}
