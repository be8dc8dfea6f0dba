/*
 * PIN error for a wrong current PIN. It carries only the default exception message.
 */
using System;

namespace CoreStructure.HighLevel.Exceptions.Pin
{
  public class IncorrectCurrentPinException : Exception
  {
    public IncorrectCurrentPinException() : base()
    {
    }
  }
}
