using System;
using System.Runtime.Serialization;
using CoreStructure.CrashRecovery;

namespace CrashRecoveryLib.Exceptions
{
  /// <summary>
  /// The recovery info could not be stored in the crash recovery database, so no handle exists
  /// for it.
  /// </summary>
  [Serializable]
  public class RegistrationFailedException : CrashRecoveryException
  {
    public ICrashRecoveryInfo Info { get; }

    public RegistrationFailedException(ICrashRecoveryInfo info) : base("Registering crash recovery info failed")
    {
      Info = info;
    }

    protected RegistrationFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
