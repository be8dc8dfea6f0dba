/*
 * Reports a port that is in use. For example, port 8080 gives 'Port 8080 is in use'.
 */
using System;

namespace CoreStructure.HighLevel.Exceptions
{
  public class PortIsUsedException : Exception
  {
    public PortIsUsedException(long port) : base($"Port {port} is in use")
    {
    }
  }
}
