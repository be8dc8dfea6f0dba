/*
 * Exception that can be raised with or without a message; neither constructor adds any state.
 */
using System;

namespace Communication.Exceptions
{
    public class UnexpectedErrorException : Exception
    {
        public UnexpectedErrorException()
        {
        }

        public UnexpectedErrorException(string message) : base(message)
        {
        }
    }
}
