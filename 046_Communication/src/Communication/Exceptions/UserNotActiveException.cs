/*
 * Exception type whose single constructor forwards its message to Exception.
 */
using System;

namespace Communication.Exceptions
{
    public class UserNotActiveException : Exception
    {
        public UserNotActiveException(string message) : base(message)
        {
        }
    }
}
