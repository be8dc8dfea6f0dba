/*
 * Exception type whose constructor only forwards its message to Exception.
 */
using System;

namespace Communication.Exceptions
{
    public class AccountNotFoundException : Exception
    {
        public AccountNotFoundException(string message):base(message)
        {

        }
    }
}
