/*
 * Signals that a subscription limit was reached, carrying only a message.
 */
using System;

namespace Communication.Exceptions
{
  public class SubscriptionLimitHasBeenReachedException : Exception
  {
    public SubscriptionLimitHasBeenReachedException(string message) : base(message)
    {
    }
  }
}
