/*
 * Exception with no state beyond the message forwarded to Exception.
 */
using System;

namespace Communication.Exceptions
{
    public class UserSubscriptionBlockedException : Exception
    {
        public UserSubscriptionBlockedException(string message) : base(message)
        {
        }
    }
}
