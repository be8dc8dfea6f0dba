/*
 * General exception for a failed password change. It carries a message and, optionally, the
 * underlying exception, and it has the protected constructor that serialization needs.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class ChangePasswordException : Exception
  {
    protected ChangePasswordException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public ChangePasswordException(string message) : base(message)
    {
    }

    public ChangePasswordException(string message, Exception innerException) : base(message, innerException)
    {
    }
  }
}
