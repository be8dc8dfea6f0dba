/*
 * Raised when synchronized elements would be overwritten by other files. The parameterless
 * constructor supplies a default text through the message constructor, which callers can also use
 * directly.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class OverwriteSynchronizedElementsException : FileSystemElementException
  {
    protected OverwriteSynchronizedElementsException(SerializationInfo info, StreamingContext context) : base(info,
      context)
    {
    }

    public OverwriteSynchronizedElementsException()
      : this("Attempting to overwrite the elements being synchronized with other files.")
    {
    }

    public OverwriteSynchronizedElementsException(string message) : base(message)
    {
    }
  }
}
