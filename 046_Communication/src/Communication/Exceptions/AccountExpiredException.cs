/*
 * Exception that only passes a caller-supplied message to the base Exception.
 */
using System;

namespace Communication.Exceptions
{
    public class AccountExpiredException : Exception
    {
        public AccountExpiredException(string message) : base(message)
        {
        }
    }
}
