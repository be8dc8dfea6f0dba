/*
 * Describes one entry of a directory listing as JSON: a folder or file, its name and path, and
 * optional state flags.
 */
using Newtonsoft.Json;

namespace CoreStructure.SystemManagers.ApiResponses
{
    /// <summary>
    /// Properties holding null, such as unset nullable flags, are left out of the serialized JSON.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class DirectoryChild
    {
        public bool Folder { get; set; }
        public SpecialDirectoryEnum? SpecialType { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }

        public bool? IsLocked { get; set; }

        /// <summary>
        /// Whether the file or the Directory is encrypted
        /// </summary>
        public bool? IsEncrypted { get; set; }

        public bool? HasLockedDescendants { get; set; }
    }
}
