/*
 * Raised when a connection fails. It carries only the default exception message.
 */
using System;

namespace CoreStructure.HighLevelLogic.TasksHelpers.Exceptions
{
  public class ConnectionFailedException : Exception
  {
    public ConnectionFailedException() : base()
    {
    }
  }
}
