/*
 * PIN error raised when setting a PIN is not allowed. It carries only the default message.
 */
using System;

namespace CoreStructure.HighLevel.Exceptions.Pin
{
  public class PinSetNotAllowedException : Exception
  {
    public PinSetNotAllowedException() : base()
    {
    }
  }
}
