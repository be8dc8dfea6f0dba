/*
 * Exception for a bad request, created with or without a message.
 */
using System;

namespace HighLevel.Managers.Exceptions
{
    public class BadRequestException : Exception
    {
        public BadRequestException() : base() { }
        public BadRequestException(string message) : base(message) { }
    }
}
