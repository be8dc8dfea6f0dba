using CoreStructure.TaskScheduler;
using Ibms.Entity.Schedules;
using System.Collections.Concurrent;
using CoreStructure.Common.Helpers;
using CoreStructure.ApiContracts;
using Newtonsoft.Json;
using Schedules.Schedules;
using RestSharp;
using NLog;
using Schedules.Enums;
using ConsoleApp;
using CoreStructure.ApiContracts.InteractionWitnLocalSystem;
using Schedules.Triggers;
using System.Windows;
using CoreStructure.Helpers;
using CoreStructure.FunctionalSubsystems.IBardFS.Location;
using CoreStructure.RemoteCommunication;
using GarraNia.Paths.Synchronization;
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.RemoteCommunication.Dto;
using CoreStructure.MSSqlServerBackup.Helpers;
using GarraNia.Paths;
using CoreStructure.TasksHelpers;
using ApiControllers.Responses;
using Newtonsoft.Json.Linq;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.HighLevelLogic.TasksHelpers;
using CoreStructure.PostgreSQLBackup.Helpers;
using GarraNia.Logging;
using CoreStructure.Extensions;

namespace CoreStructure.HighLevelLogic.Schedules
{
	/// <summary>
	/// Entry point for work started by a scheduled trigger.
	/// </summary>
	public interface IScheduleActionsManager
	{
		/// <summary>
		/// Receives the raw parameter string the scheduler passes on launch, so its format must
		/// match what the naming service produces.
		/// </summary>
		void RunActionFromSchedule(string parameters);
	}
}
