/*
 * Signals an attempt to synchronize foreign files into a folder that is being synchronized. The
 * parameterless constructor chains to the message constructor with a default text, and the class
 * inherits FileSystemElementException.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class AddToSynchronizedDirectoryException : FileSystemElementException
  {
    protected AddToSynchronizedDirectoryException(SerializationInfo info, StreamingContext context) : base(info,
      context)
    {
    }

    public AddToSynchronizedDirectoryException()
      : this("Attempting to synchronize foreign files to the folder being synchronized.")
    {
    }

    public AddToSynchronizedDirectoryException(string message) : base(message)
    {
    }
  }
}
