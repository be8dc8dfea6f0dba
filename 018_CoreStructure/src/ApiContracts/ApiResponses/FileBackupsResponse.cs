/*
 * API response that wraps a list of file backups, starting out empty rather than null.
 */
using System.Collections.Generic;

namespace CoreStructure.ApiContracts.ApiResponses
{
    public class FileBackupsResponse
    {
        /// <summary>
        /// The initializer means a newly built response serializes as an empty list rather than
        /// null.
        /// </summary>
        public List<FileBackupResponse> Backups { get; set; } = new List<FileBackupResponse>();
    }
}
