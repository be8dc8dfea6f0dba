/*
 * Base exception type for crash recovery errors in this library, offering the standard message and
 * serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace CrashRecoveryLib.Exceptions
{
  [Serializable]
  public class CrashRecoveryException : Exception
  {
    public CrashRecoveryException()
    {
    }

    public CrashRecoveryException(string message) : base(message)
    {
    }

    /// <summary>
    /// Rebuilds the exception from serialized data during deserialization.
    /// </summary>
    protected CrashRecoveryException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
