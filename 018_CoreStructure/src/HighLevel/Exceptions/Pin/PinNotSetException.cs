/*
 * PIN error raised when no PIN is set. It carries only the default exception message.
 */
using System;

namespace CoreStructure.HighLevel.Exceptions.Pin
{
  public class PinNotSetException : Exception
  {
    public PinNotSetException() : base()
    {
    }
  }
}
