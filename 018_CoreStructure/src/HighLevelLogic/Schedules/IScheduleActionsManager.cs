/*
 * Contract for carrying out an action that a schedule triggers, given as one string of parameters.
 */
using CoreStructure.TaskScheduler;
using System.Collections.Concurrent;
using CoreStructure.ApiContracts;
using Newtonsoft.Json;
using Schedules.Schedules;
using RestSharp;
using NLog;
using Schedules.Enums;
using System.Windows;
using CoreStructure.RemoteCommunication;
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.MSSqlServerBackup;
using GarraNia.Paths;
using ApiControllers.Responses;
using Newtonsoft.Json.Linq;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.HighLevelLogic.TasksHelpers;
using CoreStructure.PostgreSQLBackup.Helpers;

namespace CoreStructure.HighLevelLogic.Schedules
{
	public interface IScheduleActionsManager
	{
		/// <summary>
		/// The parameters arrive as a single unparsed string, so the implementer owns its parsing,
		/// and the void return gives the caller no result.
		/// </summary>
		void RunActionFromSchedule(string parameters);
	}
}
