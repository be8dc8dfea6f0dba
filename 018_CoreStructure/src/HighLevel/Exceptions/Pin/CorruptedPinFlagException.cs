/*
 * PIN error for a corrupted PIN flag. It carries only the default exception message.
 */
using System;

namespace CoreStructure.HighLevel.Exceptions.Pin
{
  public class CorruptedPinFlagException : Exception
  {
    public CorruptedPinFlagException() : base()
    {
    }
  }
}
