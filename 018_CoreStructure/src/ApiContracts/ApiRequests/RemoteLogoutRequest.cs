/*
 * Single flag that asks for a remote logout.
 */
namespace CoreStructure.ApiContracts.ApiRequests
{
	public class RemoteLogoutRequest
	{
		public bool RemoteLogout { get; set; }
	}
}
