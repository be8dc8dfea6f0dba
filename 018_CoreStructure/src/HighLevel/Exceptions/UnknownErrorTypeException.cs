/*
 * Raised for an unrecognized error type. It provides the standard set of constructors, including
 * the protected serialization form, and has no message of its own.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class UnknownErrorTypeException : Exception
  {
    public UnknownErrorTypeException() : base()
    {
    }

    public UnknownErrorTypeException(string message) : base(message)
    {
    }

    public UnknownErrorTypeException(string message, Exception inner) : base(message, inner)
    {
    }

    protected UnknownErrorTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
