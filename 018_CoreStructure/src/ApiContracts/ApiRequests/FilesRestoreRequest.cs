/*
 * FilesRestoreRequest and FilesDownloadRequest have the same three required members: file ids, a
 * Target and a conflict resolution. They differ only in their class name.
 */
using System.Collections.Generic;
using CoreStructure.RestoreServices.Enums;
using System.ComponentModel.DataAnnotations;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class FilesRestoreRequest
    {
        [Required]
        public List<long> FileIds { get; set; }

        [Required]
        public Target Target { get; set; }

        [Required]
        public ConflictResolutionEnum ConflictResolution { get; set; }
    }

    public class FilesDownloadRequest
    {
        [Required]
        public List<long> FileIds { get; set; }

        [Required]
        public Target Target { get; set; }

        [Required]
        public ConflictResolutionEnum ConflictResolution { get; set; }
    }
}
