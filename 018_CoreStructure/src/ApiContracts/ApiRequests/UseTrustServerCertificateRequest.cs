/*
 * Single flag for the UseTrustServerCertificate option.
 */
namespace CoreStructure.ApiContracts.ApiRequests
{
	public class UseTrustServerCertificateRequest
	{
		public bool UseTrustServerCertificate { get; set; }
	}
}
