/*
 * Raised when a folder chosen for synchronization already holds synchronized elements. The fixed
 * message tells the user to disable those first and then add the parent again.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class FolderContainsSynchronizedElementsException : Exception
  {
    protected FolderContainsSynchronizedElementsException(SerializationInfo info, StreamingContext context) : base(
      info, context)
    {
    }

    public FolderContainsSynchronizedElementsException()
      : base(
        "The folder already contains synchronized elements. Disable their synchronization and then try to add the parent element again.")
    {
    }
  }
}
