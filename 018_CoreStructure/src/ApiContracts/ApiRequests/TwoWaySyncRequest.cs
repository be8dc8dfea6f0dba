/*
 * Single flag that turns two-way sync on or off.
 */
namespace CoreStructure.ApiContracts.ApiRequests
{
	public class TwoWaySyncRequest
	{
		public bool Enable { get; set; }
	}
}
