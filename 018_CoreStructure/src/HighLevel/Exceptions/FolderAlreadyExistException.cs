/*
 * Add-folder failure for a folder that already exists, with fixed text.
 */
namespace CoreStructure.HighLevel.Exceptions
{
  public class FolderAlreadyExistException : AddNewFolderBaseException
  {
    public FolderAlreadyExistException() : base("Folder already exists")
    {
    }
  }
}
