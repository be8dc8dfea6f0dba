/*
 * Reports whether an exception is one of five account or user state exception types; each `is`
 * test also matches subclasses of that type.
 */
using System;
using Communication.Exceptions;

namespace Communication.Helper
{
    public static class AccountExceptionChecker
    {
        public static bool IsAccountException(Exception ex)
        {
            return ex is AccountSuspendedException
                || ex is AccountExpiredException
                || ex is UserSubscriptionBlockedException
                || ex is AccountNotFoundException
                || ex is UserNotActiveException;
        }
    }
}
