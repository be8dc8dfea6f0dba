/*
 * Raised when the server has no matching file version. The message is fixed, and the protected
 * constructor supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class FileVersionNotFoundException : Exception
  {
    public FileVersionNotFoundException() : base("Version could not be found on the server.")
    {
    }

    protected FileVersionNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
