using CoreStructure.ApiContracts;
using CoreStructure.FunctionalSubsystems.Settings;
using CoreStructure.ApiContracts.InteractionWitnLocalSystem;
using CoreStructure.FunctionalSubsystems.IBardSettings;
using CoreStructure.SqlRepository;

namespace CoreStructure.HighLevelLogic.Settings
{
	/// <summary>
	/// Whether Volume Shadow Copy is used, and whether it is required.
	/// </summary>
	public interface IVssSetting
	{
		bool GetVssUsage();
		bool GetForceVSS();
		void SetVssUsage(bool useVss);
		void SetForceVSS(bool forceVss);
	}
}
