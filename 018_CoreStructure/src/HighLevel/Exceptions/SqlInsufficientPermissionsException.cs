/*
 * Reports that the SQL user lacks permissions. The parameterless constructor and the
 * inner-exception-only constructor share the same default text, while the others take a message
 * from the caller. All of them forward straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class SqlInsufficientPermissionsException : Exception
  {
    public SqlInsufficientPermissionsException() : base("Insufficient permissions for sql user")
    {
    }

    public SqlInsufficientPermissionsException(string message) : base(message)
    {
    }

    public SqlInsufficientPermissionsException(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// Keeps the default text while preserving the underlying error as InnerException.
    /// </summary>
    public SqlInsufficientPermissionsException(Exception innerException) : base("Insufficient permissions for sql user",
      innerException)
    {
    }

    protected SqlInsufficientPermissionsException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
