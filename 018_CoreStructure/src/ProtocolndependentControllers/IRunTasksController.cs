/*
 * Runs chosen backup tasks or all of them with database backup options, and applies a control
 * action to chosen tasks.
 */
using CoreStructure.ProtocolndependentControllers.Models;
using CoreStructure.TaskScheduler;
using MSSqlServerBackup;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using System.Threading.Tasks;

namespace CoreStructure.ProtocolndependentControllers
{
	public interface IRunTasksController
	{
		/// <summary>
		/// Only the run for chosen tasks returns results; the run for all tasks and the control
		/// action return a bare Task.
		/// </summary>
		Task<ITasksRunResults> RunBackupTasks(AllTaskIds request, DBBackupOptions dbBackupOptions);
		Task RunAllTasks(DBBackupOptions dbBackupOptions);
		Task TaskControlAction(AllTaskIds request, TaskControlAction action);
	}
}
