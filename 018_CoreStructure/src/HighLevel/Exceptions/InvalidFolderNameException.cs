/*
 * Error for an invalid folder name. The message becomes 'Incorrect folder name. (name)' through
 * FileSystemElementException, and the serialization constructor is public.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class InvalidFolderNameException : FileSystemElementException
  {
    public InvalidFolderNameException(string folderName) : base("Incorrect folder name.", folderName)
    {
    }

    public InvalidFolderNameException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
