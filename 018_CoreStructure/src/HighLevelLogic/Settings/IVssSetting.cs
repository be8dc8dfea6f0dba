/*
 * Contract for getting and setting two boolean VSS flags, one for usage and one for forcing.
 */
using CoreStructure.ApiContracts;

namespace CoreStructure.HighLevelLogic.Settings
{
	public interface IVssSetting
	{
		bool GetVssUsage();
		bool GetForceVSS();
		void SetVssUsage(bool useVss);
		void SetForceVSS(bool forceVss);
	}
}
