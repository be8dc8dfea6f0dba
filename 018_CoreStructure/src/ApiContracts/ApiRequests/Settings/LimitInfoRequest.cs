/*
 * Carries the download and upload limit values as integers.
 */
namespace CoreStructure.ApiContracts.ApiRequests.Settings
{
	public class LimitInfoRequest
	{
		public int DownloadLimit { get; set; }

		public int UploadLimit { get; set; }
	}
}
