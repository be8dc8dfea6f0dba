/*
 * Holds the working copy area path, its size limit as a percentage of free space, and the
 * locked-file action, all copied from a ProfileConfiguration. A reload writes all three under the
 * lock the getters take, so no getter sees a half-written value.
 */
using System;
using CoreStructure.FunctionalSubsystems.WorkingCopies;
using CoreStructure.Configuration;

namespace BackupManagement.SourceAccess.VSS
{
	internal class ShadowCopyManagerConfiguration
	{

		private string _workingCopyArea;
		private long _maxWorkingAreaSizeInPercentOfFreeSpace;
		private LockedFilesAction _lockedFilesAction;
		
		private object _fieldAccessLock = new Object();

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

		

		

		/// <summary>
		/// Leaves every field at its default: a null area, a zero limit and the default enum value.
		/// </summary>
		public ShadowCopyManagerConfiguration()
		{
		}

		public ShadowCopyManagerConfiguration(ProfileConfiguration profileConfiguration)
		{
			LoadFromProfileConfiguration(profileConfiguration);
		}

		/// <summary>
		/// Called by the constructor and by ShadowCopyManager on every ConfigurationChanged event.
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
	}
}
