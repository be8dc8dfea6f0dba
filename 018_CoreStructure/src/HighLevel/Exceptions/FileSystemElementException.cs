/*
 * Defines FileSystemElementException and three subclasses that build their messages from paths.
 * The base accepts a plain message, or a message plus an element name shown as 'message (name)',
 * or a message plus an IBardVisualRemotePath whose FullPath becomes that name. Each subclass
 * composes a fixed sentence from the paths it receives and passes it to the plain-message
 * constructor.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace CoreStructure.HighLevel.Exceptions
{
  [Serializable]
  public class RemoteElementAlreadyExistException : FileSystemElementException
  {
    protected RemoteElementAlreadyExistException(SerializationInfo info, StreamingContext context) : base(info,
      context)
    {
    }

    public RemoteElementAlreadyExistException(string elementPath) : base("Element with path " + elementPath +
                                                                         " already exists")
    {
    }
  }

  [Serializable]
  public class FileWithDirectoryOverwriteAttemptException : FileSystemElementException
  {
    protected FileWithDirectoryOverwriteAttemptException(SerializationInfo info, StreamingContext context) : base(
      info, context)
    {
    }

    /// <summary>
    /// Example: filePath a.txt and dirPath docs give 'Attempted to overwrite file a.txt with folder
    /// docs'. The arguments come in the order file then folder, which is the reverse of
    /// DirectoryWithFileOverwriteAttemptException.
    /// </summary>
    public FileWithDirectoryOverwriteAttemptException(string filePath, string dirPath) : base(
      "Attempted to overwrite file " +
      filePath + " with folder " + dirPath)
    {
    }
  }

  [Serializable]
  public class DirectoryWithFileOverwriteAttemptException : FileSystemElementException
  {
    protected DirectoryWithFileOverwriteAttemptException(SerializationInfo info, StreamingContext context) : base(
      info, context)
    {
    }

    public DirectoryWithFileOverwriteAttemptException(string dirPath, string filePath) : base(
      "Attempted to overwrite folder " +
      dirPath + " with file " + filePath)
    {
    }
  }


  [Serializable]
  public class FileSystemElementException : Exception
  {
    protected FileSystemElementException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Example: message 'Incorrect folder name.' and name x produce 'Incorrect folder name. (x)'.
    /// </summary>
    public FileSystemElementException(string message, string elementName) : this(string.Format("{0} ({1})",
      message,
      elementName))
    {
    }

    public FileSystemElementException(string message) : base(message)
    {
    }

    /// <summary>
    /// elementPath must not be null, because FullPath is read before chaining.
    /// </summary>
    public FileSystemElementException(string message, IBardVisualRemotePath elementPath) : this(message,
      elementPath.FullPath)
    {
    }
  }
}
