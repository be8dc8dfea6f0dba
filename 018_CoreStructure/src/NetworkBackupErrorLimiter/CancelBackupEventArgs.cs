/*
 * Event data naming the multi task to act on and the control action to apply. The one-argument
 * constructor defaults the action to Cancel, while the error limiter passes NetworkCancel.
 */
using CoreStructure.NetworkBackupErrorLimiter;
using System;

namespace CoreStructure.NetworkBackupErrorLimiter
{
	public class CancelBackupEventArgs : EventArgs
	{
		readonly Guid _multiTaskApiId;
		readonly TaskControlAction _taskControlAction;

		public Guid MultiTaskApiId => _multiTaskApiId;
		public TaskControlAction TaskControlAction => _taskControlAction;

		public CancelBackupEventArgs(Guid multiTaskApiId)
			: this(multiTaskApiId, TaskControlAction.Cancel)
		{
		}

		public CancelBackupEventArgs(Guid multiTaskApiId, TaskControlAction taskControlAction)
		{
			_multiTaskApiId = multiTaskApiId;
			_taskControlAction = taskControlAction;
		}
	}
}
