/*
 * Exception for an invalid configuration. It derives from VSSSupportLoadingException, so handlers
 * of that base also catch it, and it only forwards a message.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions
{
  [Serializable]
  public class InvalidConfigurationException : VSSSupportLoadingException
  {
    public InvalidConfigurationException(string message) : base(message)
    {
    }

    protected InvalidConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
