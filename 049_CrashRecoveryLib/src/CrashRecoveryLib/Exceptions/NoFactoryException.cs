/*
 * A crash recovery exception that can carry, besides its message, either the ICrashRecoveryInfo or
 * the Type it concerns.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.CrashRecovery;

namespace CrashRecoveryLib.Exceptions
{
  [Serializable]
  public class NoFactoryException : CrashRecoveryException
  {
    /// <summary>
    /// Null unless the message-and-info constructor was used; the serialization constructor does
    /// not restore it.
    /// </summary>
    public ICrashRecoveryInfo Info => _info;

    private readonly ICrashRecoveryInfo _info;
    private readonly Type _type;

    public NoFactoryException(string message, ICrashRecoveryInfo info) : base(message)
    {
      _info = info;
    }

    public NoFactoryException(string message, Type type) : base(message)
    {
      _type = type;
    }

    public NoFactoryException(string message) : base(message)
    {
    }

    public NoFactoryException()
    {
    }

    protected NoFactoryException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
