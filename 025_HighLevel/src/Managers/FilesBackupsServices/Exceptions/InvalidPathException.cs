/*
 * Plain class with only a parameterless constructor, deriving directly from object.
 */
namespace HighLevel.Managers.FilesBackupsServices.Exceptions
{
    public class InvalidPathException
    {
        public InvalidPathException() : base()
        {
        }
    }
}
