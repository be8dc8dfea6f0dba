/*
 * Raised when the backup target folder already contains backed-up elements. The parameterless
 * constructor chains to the message constructor with a default text that suggests another target
 * or disabling the nested backups.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class TargetFolderContainsSynchronizedElementsException : FileSystemElementException
  {
    protected TargetFolderContainsSynchronizedElementsException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    public TargetFolderContainsSynchronizedElementsException()
      : this(
        "Unable to do backup because there are backed up elements nested in the target folder. Select a different target location or disable backup on nested elements")
    {
    }

    public TargetFolderContainsSynchronizedElementsException(string message) : base(message)
    {
    }
  }
}
