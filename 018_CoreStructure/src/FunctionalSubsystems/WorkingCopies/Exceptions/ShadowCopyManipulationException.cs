/*
 * Holds working-copy exceptions that all lead back to UnableToCreateWorkingCopyException, which
 * adds the file name to every message. ShadowCopyManipulationException appends a system error
 * number to its text, and UnableToAccessShadowCopyException fixes that text. The low-disk-space
 * and user-opt-out cases supply their own fixed messages.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions
{
  [Serializable]
  public class ShadowCopyManipulationException : UnableToCreateWorkingCopyException
  {
    /// <summary>
    /// The message and error number are formatted first, and the base then adds the file prefix.
    /// For example, fileName a.txt and error 5 through UnableToAccessShadowCopyException give
    /// 'While transferring the file a.txt, the following error occurred: Could not access the
    /// system shadow copy. System error number 5.'
    /// </summary>
    public ShadowCopyManipulationException(string fileName, int windowsError, string message)
      : base(fileName, string.Format("{0} System error number {1}.", message, windowsError))
    {
    }

    protected ShadowCopyManipulationException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
    {
    }
  }

  [Serializable]
  public class UnableToAccessShadowCopyException : ShadowCopyManipulationException
  {
    public UnableToAccessShadowCopyException(string fileName, int windowsError) : base(fileName, windowsError,
      "Could not access the system shadow copy.")
    {
    }


    protected UnableToAccessShadowCopyException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
    {
    }
  }

  [Serializable]
  public class UserDecidedNotToDoWorkingCopiesException : NotVSSRelatedFileStreamException
  {
    /// <summary>
    /// Derives from NotVSSRelatedFileStreamException, so catch blocks for that type also receive
    /// this opt-out case.
    /// </summary>
    public UserDecidedNotToDoWorkingCopiesException(string fileName) : base(fileName,
      "The file will be ignored because it is used by another process and the VSS service was disabled by a user.")
    {
    }

    protected UserDecidedNotToDoWorkingCopiesException(SerializationInfo info, StreamingContext ctx)
      : base(info, ctx)
    {
    }
  }

  [Serializable]
  public class NotEnoughDiskSpaceToCreateSnapshotException : UnableToCreateWorkingCopyException
  {
    public NotEnoughDiskSpaceToCreateSnapshotException(string fileName) : base(fileName,
      "Low disk space to create a system shadow copy.")
    {
    }

    protected NotEnoughDiskSpaceToCreateSnapshotException(SerializationInfo info, StreamingContext ctx)
      : base(info, ctx)
    {
    }
  }
}
