/*
 * Holds the address of the log collector that log uploads go to.
 */
using System;

namespace Helpers
{
  public class LogSenderOptions
  {
    public readonly Uri LogSenderUri;

    public LogSenderOptions(Uri logSenderUri)
    {
      LogSenderUri = logSenderUri;
    }
  }
}
