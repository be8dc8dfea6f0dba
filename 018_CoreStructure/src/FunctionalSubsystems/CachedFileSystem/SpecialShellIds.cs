/*
 * Fixed ulong ids for special folders; Null is 0 and FirstFreeId is 5.
 */
namespace CoreStructure.FunctionalSubsystems.CachedFileSystem
{
    public enum SpecialShellIds:ulong
    {
        Null = 0,
        Root = 1,
        UsersSharingWithMeDir = 2,
        UsersIShareWithDir = 3,
        AppData = 4,
        FirstFreeId = 5,
        UsersIRecycleBinDir = 7
    }
}
