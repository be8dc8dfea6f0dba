/*
 * Internal error for an attempt to unlock an element that is not locked. string.Format inserts the
 * path object, so its ToString output appears in the message.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class SynchronizationSubtreeNotLockedException : SynchronizationSubtreeLockException
  {
    protected SynchronizationSubtreeNotLockedException(SerializationInfo info, StreamingContext context) : base(
      info,
      context)
    {
    }

    public SynchronizationSubtreeNotLockedException(IBardVisualRemotePath pathToUnlock)
      : base(string.Format(
        "Internal error: it was attempted to unblock the element {0} which is not blocked.",
        pathToUnlock))
    {
    }
  }
}
