/*
 * Signals an unavailable service. Besides the message and inner-exception forms, it has a
 * parameterless constructor that keeps the framework's default message, and the protected
 * constructor used for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class ServiceNotAvaliableException : Exception
  {
    public ServiceNotAvaliableException()
    {
    }

    public ServiceNotAvaliableException(string message) : base(message)
    {
    }

    protected ServiceNotAvaliableException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public ServiceNotAvaliableException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }
}
