/*
 * Reports that an operation on one element is blocked by a pending operation on another element,
 * and identifies both elements by their ProjectionPath.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class SynchronizationSubtreeIsLockedException : SynchronizationSubtreeLockException
  {
    protected SynchronizationSubtreeIsLockedException(SerializationInfo info, StreamingContext context) : base(info,
      context)
    {
    }

    public SynchronizationSubtreeIsLockedException(IBardVisualRemotePath checkedPath,
      IBardVisualRemotePath blockingPath)
      : base("Unable to perform operation on the element " + checkedPath.ProjectionPath +
             " due to the currently pending operation on the element " + blockingPath.ProjectionPath)
    {
    }

    /// <summary>
    /// Reads both ProjectionPath values, so neither path may be null. It passes them to
    /// string.Format and then appends a new line, 'DEBUG DATA:' and additionalMessage.
    /// </summary>
    public SynchronizationSubtreeIsLockedException(IBardVisualRemotePath checkedPath,
      IBardVisualRemotePath blockingPath, string additionalMessage)
      : base(string.Format("SynchronizationSubtreeIsLockedExceptionMessage", checkedPath.ProjectionPath,
        blockingPath.ProjectionPath) +
             "\nDEBUG DATA:\n " + additionalMessage)
    {
    }
  }
}
