/*
 * Three device states with default numbering: Idle 0, Restarting 1, Updating 2.
 */
namespace Communication.PublicApi
{
	public enum DeviceStatus
	{
		Idle,
		Restarting,
		Updating
	}
}
