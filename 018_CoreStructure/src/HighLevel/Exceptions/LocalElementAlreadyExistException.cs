/*
 * Raised when a local file with the same name already exists. It has a fixed message and the
 * protected constructor used for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class LocalElementAlreadyExistException : Exception
  {
    protected LocalElementAlreadyExistException(SerializationInfo info, StreamingContext context) : base(info,
      context)
    {
    }

    public LocalElementAlreadyExistException() : base("A file with such name already exists on a local disk")
    {
    }
  }
}
