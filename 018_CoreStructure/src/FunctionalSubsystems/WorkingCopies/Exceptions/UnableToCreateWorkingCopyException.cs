/*
 * Builds exceptions for failed working copies, and each message names the file being transferred.
 * Every public constructor sends its text through BuildMessage, so subtypes share the 'While
 * transferring the file …' prefix. NotVSSRelatedFileStreamException is a subtype that forwards to
 * these constructors unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions
{
  [Serializable]
  public class NotVSSRelatedFileStreamException : UnableToCreateWorkingCopyException
  {
    public NotVSSRelatedFileStreamException(string fileName, Exception innerException) : base(fileName, innerException)
    {
    }

    public NotVSSRelatedFileStreamException(string fileName, string message) : base(fileName, message)
    {
    }

    protected NotVSSRelatedFileStreamException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
    {
    }
  }

  [Serializable]
  public class UnableToCreateWorkingCopyException : Exception
  {
    /// <summary>
    /// Plain concatenation, so a null fileName or message leaves that slot empty instead of
    /// throwing.
    /// </summary>
    private static string BuildMessage(string fileName, string message)
    {
      return "While transferring the file " + fileName + ", the following error occurred: " +
             message;
    }

    /// <summary>
    /// innerException must not be null, because its Message is read to form the error part of the
    /// text.
    /// </summary>
    public UnableToCreateWorkingCopyException(string fileName, Exception innerException) : base(
      BuildMessage(fileName, innerException.Message), innerException)
    {
    }

    public UnableToCreateWorkingCopyException(string fileName, string message, Exception innerException) : base(
      BuildMessage(fileName, message), innerException)
    {
    }

    public UnableToCreateWorkingCopyException(string fileName, string message) : base(BuildMessage(fileName, message))
    {
    }

    protected UnableToCreateWorkingCopyException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
    {
    }
  }
}
