/*
 * Abstract base for subtree lock errors. Both constructors are protected, so only subclasses such
 * as the locked and not-locked cases can create it.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public abstract class SynchronizationSubtreeLockException : Exception
  {
    protected SynchronizationSubtreeLockException(SerializationInfo info, StreamingContext context) : base(info,
      context)
    {
    }

    protected SynchronizationSubtreeLockException(string message) : base(message)
    {
    }
  }
}
