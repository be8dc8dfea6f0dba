/*
 * Raised for a duplicate task name. It carries only the default exception message.
 */
using System;

namespace CoreStructure.HighLevel.Exceptions
{
  public class TaskNameAlreadyExistsException : Exception
  {
    public TaskNameAlreadyExistsException() : base()
    {
    }
  }
}
