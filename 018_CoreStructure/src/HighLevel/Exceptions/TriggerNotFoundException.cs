/*
 * Raised when a schedule trigger is not found. Both public constructors use the same fixed text,
 * and one of them also keeps the causing exception.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class TriggerNotFoundException : Exception
  {
    protected TriggerNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public TriggerNotFoundException() : base("The trigger was not found.")
    {
    }

    public TriggerNotFoundException(Exception innerException) : base("The trigger was not found.", innerException)
    {
    }
  }
}
