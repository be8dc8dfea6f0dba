/*
 * Exception for a conflict, created with or without a message.
 */
using System;

namespace HighLevel.Managers.Exceptions
{
    public class ConflictException : Exception
    {
        public ConflictException() : base() { }
        public ConflictException(string message) : base(message) { }
    }
}
