/*
 * Exception with a fixed message, raised when a file backup task is missing in the backend. It
 * takes no arguments.
 */
using System;

namespace CoreStructure.HighLevel.BGSynchronizationManagement.Exceptions
{
  public class FileBackupTaskDoesNotExistInBackend : Exception
  {
    public FileBackupTaskDoesNotExistInBackend() : base("The specified file backup task does not exist in the backend.")
    {
    }
  }
}
