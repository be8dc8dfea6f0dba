using CoreStructure.Configuration;
using CoreStructure.FunctionalSubsystems.WorkingCopies;
namespace BackupManagement.SourceAccess.VSS
{
    /// <summary>
    /// Thread-safe snapshot of the profile settings this manager needs. Each property takes the
    /// lock, but separate reads may come from different reloads.
    /// </summary>
    internal class ShadowCopyManagerConfiguration
    {
        #region fields
        private string _workingCopyArea;
        private long _maxWorkingAreaSizeInMegabytes;
        private LockedFilesAction _lockedFilesAction;
        private object _fieldAccessLock = new object();
        #endregion

        #region constructors
        public ShadowCopyManagerConfiguration()
        {
        }
        public ShadowCopyManagerConfiguration(ProfileConfiguration profileConfiguration)
        {
            LoadFromProfileConfiguration(profileConfiguration);
        }
        #endregion
        #region public methods
        public void LoadFromProfileConfiguration(ProfileConfiguration profileConfiguration)
        {
            lock (_fieldAccessLock)
            {
                _workingCopyArea = profileConfiguration.TemporaryPath;
                // The profile value is a percentage of free space, despite the field's megabyte
                // name, and the public property reports it as that percentage.
                _maxWorkingAreaSizeInMegabytes = profileConfiguration.WorkingCopyAreaInPercentOfFreeSpace;
                _lockedFilesAction = profileConfiguration.ActionWhenFileLocked;
            }
        }
        #endregion
        #region properties
        public string WorkingCopyArea
        {
            get
            {
                lock (_fieldAccessLock)
                    return _workingCopyArea;
            }
        }
        public long MaxWorkingAreaSizeInPercentOfFreeSpace
        {
            get
            {
                lock (_fieldAccessLock)
                    return _maxWorkingAreaSizeInMegabytes;
            }
        }
        public LockedFilesAction WhenFileLockedAction
        {
            get
            {
                lock (_fieldAccessLock)
                    return _lockedFilesAction;
            }
        }
        #endregion
    }

}
