/*
 * PIN error for a missing inactivity time. It carries only the default exception message.
 */
using System;

namespace CoreStructure.HighLevel.Exceptions.Pin
{
  public class MissingInactivityTimeException : Exception
  {
    public MissingInactivityTimeException() : base()
    {
    }
  }
}
