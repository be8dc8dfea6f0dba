/*
 * Maps a name to a directory name and group directory name.
 */
namespace Profiles.Models
{
    public class UserDirMappings
    {
        public int MappingId { get; set; }
        public string Name { get; set; }
        public string DirName { get; set; }
        public string GroupDirName { get; set; }
    }
}
