/*
 * Carries the GUID that identifies a download.
 */
using System;

namespace CoreStructure.ApiContracts.ApiResponses
{
	public class DownloadResponse
	{
		public Guid DownloadId { get; set; }
	}
}
