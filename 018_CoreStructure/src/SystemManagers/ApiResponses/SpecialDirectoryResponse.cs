/*
 * Response that lists special directories as DirectoryChild entries.
 */
using System.Collections.Generic;

namespace CoreStructure.SystemManagers.ApiResponses
{
    public class SpecialDirectoryResponse
    {
        public List<DirectoryChild> SpecialDirectories { get; set; }

        /// <summary>
        /// Starts with an empty list, so callers can add entries without a null check.
        /// </summary>
        public SpecialDirectoryResponse()
        {
            SpecialDirectories = new List<DirectoryChild>();
        }
    }
}
