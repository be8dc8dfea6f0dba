/*
 * Maps a VSS on/off switch onto the profile's locked-file action and keeps the force-VSS flag
 * consistent with it. Forcing is allowed only while the action is AlwaysDoWorkingCopy.
 */
using CoreStructure.Configuration;
using CoreStructure.FunctionalSubsystems.WorkingCopies;
using CoreStructure.HighLevelLogic.Settings;

namespace HighLevel.Managers.Settings
{
    public class VssSetting : IVssSetting
    {
        private readonly ProfileConfiguration _profileConfiguration;

        public VssSetting(ProfileConfiguration profileConfiguration)
        {
            _profileConfiguration = profileConfiguration;
        }

        public bool GetVssUsage()
        {
            // Any action value other than AlwaysDoWorkingCopy reads as off.
            var action = _profileConfiguration.ActionWhenFileLocked;
            return action == LockedFilesAction.AlwaysDoWorkingCopy;
        }

        public bool GetForceVSS() => _profileConfiguration.ForceVSSByDefault;

        public void SetVssUsage(bool useVss)
        {
            _profileConfiguration.ActionWhenFileLocked = useVss
                ? LockedFilesAction.AlwaysDoWorkingCopy
                : LockedFilesAction.NeverDoWorkingCopy;
            // Turning VSS off also clears the force flag, so the configuration does not keep a
            // forced mode for a feature that is switched off.
            if (!useVss)
            {
                _profileConfiguration.ForceVSSByDefault = false;
            }
        }

        public void SetForceVSS(bool forceVss)
        {
            if (_profileConfiguration.ActionWhenFileLocked == LockedFilesAction.AlwaysDoWorkingCopy)
            {
                _profileConfiguration.ForceVSSByDefault = forceVss;
            }
            else
            {
                // Clearing the flag while VSS is off is a silent no-op; only a request to force it
                // throws.
                if (forceVss)
                {
                    throw new VssIsDisabledException();
                }
            }
        }
    }
}
