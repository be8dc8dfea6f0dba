/*
 * Describes a conflict decision for a download. The outer request gives a path, the remaining file
 * ids and a resolution. ConflictedNodeResolution gives the same kind of details for one node,
 * identified by node id and file id. The Required attributes are DataAnnotations validation
 * markers.
 */
using System.Collections.Generic;
using CoreStructure.RestoreServices.Enums;
using System.ComponentModel.DataAnnotations;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class FilesDownloadConflictResolutionRequest
	{
		[Required]
		public string Path { get; set; }

		public List<long> RemainingNodesFileIds { get; set; }

		[Required]
		public ConflictedNodeResolution ConflictedNode { get; set; }

		[Required]
		public ConflictResolutionEnum ConflictResolution { get; set; }
	}

	public class ConflictedNodeResolution
	{
		public long NodeId { get; set; }

		public long FileId { get; set; }

		[Required]
		public ConflictResolutionEnum ConflictResolution { get; set; }

		[Required]
		public string FileName { get; set; }

		[Required]
		public string Path { get; set; }

		public IList<long> RemainingFilesIds { get; set; }
	}
}
