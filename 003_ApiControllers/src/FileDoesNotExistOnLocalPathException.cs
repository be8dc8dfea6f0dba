/*
 * Signals a missing local file or folder and carries its path for the error response.
 */
using System;

namespace ApiControllers
{
  public class FileDoesNotExistOnLocalPathException : Exception
  {
    public readonly string FilePath;

    public FileDoesNotExistOnLocalPathException(string filePath)
    {
      FilePath = filePath;
    }
  }
}
