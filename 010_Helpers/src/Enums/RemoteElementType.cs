/*
 * Whether a remote element is a file, a directory or absent.
 */
namespace Helpers.Enums
{
    public enum RemoteElementType
    {
        File,
        Directory,
        NotExist
    }
}
