/*
 * Holds the shadow copy settings taken from a profile configuration: working-copy directory,
 * working area limit as a percentage of free space, and locked-file action. Reloads replace all
 * three under one lock that every getter also takes.
 */
using CoreStructure.Configuration;
using CoreStructure.FunctionalSubsystems.WorkingCopies;
namespace BackupManagement.SourceAccess.VSS
{
    internal class ShadowCopyManagerConfiguration
    {
        #region fields
        private string _workingCopyArea;
        private long _maxWorkingAreaSizeInPercentOfFreeSpace;
        private LockedFilesAction _lockedFilesAction;
        /// <summary>
        /// Keeps a reload and a getter from interleaving; separate getter calls can still see
        /// values from different loads.
        /// </summary>
        private object _fieldAccessLock = new object();
        #endregion

        #region constructors
        /// <summary>
        /// Leaves the fields at their defaults until LoadFromProfileConfiguration is called.
        /// </summary>
        public ShadowCopyManagerConfiguration()
        {
        }
        public ShadowCopyManagerConfiguration(ProfileConfiguration profileConfiguration)
        {
            LoadFromProfileConfiguration(profileConfiguration);
        }
        #endregion
        #region public methods
        /// <summary>
        /// A null profile throws NullReferenceException before any field changes.
        /// </summary>
        public void LoadFromProfileConfiguration(ProfileConfiguration profileConfiguration)
        {
            lock (_fieldAccessLock)
            {
                _workingCopyArea = profileConfiguration.TemporaryPath;
                _maxWorkingAreaSizeInPercentOfFreeSpace = profileConfiguration.WorkingCopyAreaInPercentOfFreeSpace;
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
                    return _maxWorkingAreaSizeInPercentOfFreeSpace;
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
