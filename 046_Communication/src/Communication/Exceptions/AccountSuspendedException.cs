/*
 * Exception with no state beyond the message passed to Exception.
 */
using System;

namespace Communication.Exceptions
{
    public class AccountSuspendedException : Exception
    {
        public AccountSuspendedException(string message) : base(message)
        {
        }
    }
}
