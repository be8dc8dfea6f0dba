/*
 * Directory info that adds an emptiness check and listings of subdirectories and files.
 */
namespace CoreStructure.FunctionalSubsystems
{
    public interface IFSDirectoryInfo : IFSInfo
    {
        bool IsEmpty { get; }
        IFSDirectoryInfo[] GetDirectories();
        IFSInfo[] GetFiles();
    }
}
