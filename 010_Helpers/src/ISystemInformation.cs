/*
 * Contract with one method returning a SystemInformation object.
 */
using GetSystemInformation;

namespace Helpers
{
	public interface ISystemInformation
	{
		SystemInformation GetInfo();
	}
}
