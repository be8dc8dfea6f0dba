/*
 * States a servant may be limited to; All matches every state.
 */
namespace Helpers.Chron
{
	public enum ChronType
	{
		Connected,
		Disconnected,
		All
	}
}
