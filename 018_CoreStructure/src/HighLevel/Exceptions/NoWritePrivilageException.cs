/*
 * Access-denied error for a location without write permission. FileSystemElementException appends
 * the folder name in parentheses.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class NoWritePrivilageException : FileSystemElementException
  {
    public NoWritePrivilageException(string folderName) : base("Access denied. Lack of permissions for write in this location.", folderName)
    {
    }

    public NoWritePrivilageException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
