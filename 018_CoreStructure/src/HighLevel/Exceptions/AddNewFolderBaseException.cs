/*
 * Base exception for failures when adding a folder. Subclasses pass in their own message.
 */
using System;

namespace CoreStructure.HighLevel.Exceptions
{
  public class AddNewFolderBaseException : Exception
  {
    public AddNewFolderBaseException(string message) : base(message)
    {
    }
  }
}
