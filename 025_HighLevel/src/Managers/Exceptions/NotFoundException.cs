/*
 * Exception for something not found, with an optional message.
 */
using System;

namespace HighLevel.Managers.Exceptions
{
    public class NotFoundException : Exception
    {
        public NotFoundException() : base() { }
        public NotFoundException(string message) : base(message) {}
    }
}
