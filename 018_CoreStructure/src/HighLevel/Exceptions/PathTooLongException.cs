/*
 * Path-length error with the fixed message 'Path too long'. It holds no path value of its own.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class PathTooLongException : FileSystemElementException
  {
    protected PathTooLongException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public PathTooLongException() : base("Path too long")
    {
    }
  }
}
