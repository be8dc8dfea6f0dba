/*
 * Raised when a default schedule is added while one already exists. It offers the four standard
 * exception constructors, including the protected one used for serialization. The parameterless
 * form keeps the framework's default message.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class DefaultScheduleAlreadyExistsException : Exception
  {
    public DefaultScheduleAlreadyExistsException() : base()
    {
    }

    public DefaultScheduleAlreadyExistsException(string message) : base(message)
    {
    }

    protected DefaultScheduleAlreadyExistsException(SerializationInfo info, StreamingContext context) : base(info,
      context)
    {
    }

    public DefaultScheduleAlreadyExistsException(string message, Exception innerException) : base(message,
      innerException)
    {
    }
  }
}
