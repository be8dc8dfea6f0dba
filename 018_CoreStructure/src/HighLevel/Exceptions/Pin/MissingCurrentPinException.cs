/*
 * PIN error for a missing current PIN. It carries only the default exception message.
 */
using System;

namespace CoreStructure.HighLevel.Exceptions.Pin
{
  public class MissingCurrentPinException : Exception
  {
    public MissingCurrentPinException() : base()
    {
    }
  }
}
