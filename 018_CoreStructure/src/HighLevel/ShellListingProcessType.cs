/*
 * Says whether a shell listing pass covers files or subdirectories.
 */
namespace CoreStructure.HighLevel
{
    public enum ShellListingProcessType
    {
        ListingFiles,
        ListingSubdirectories
    }
}
