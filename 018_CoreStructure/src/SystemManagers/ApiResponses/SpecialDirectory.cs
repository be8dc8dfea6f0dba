/*
 * Pairs a special directory kind with its path.
 */
namespace CoreStructure.SystemManagers.ApiResponses
{
    public class SpecialDirectory
    {
        public SpecialDirectoryEnum Type { get; set; }
        public string Path { get; set; }
    }
}
