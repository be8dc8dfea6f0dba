/*
 * Contract for SQL Server discovery: server names, a check on SMO, and the databases described by
 * a list request.
 */
using ApiControllers.Requests;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FunctionalSubsystems.Crypt;
using GarraNia.Models;
using GarraNia.Paths;
using Microsoft.SqlServer.Management.Smo;
using NLog;
using System;
using CoreStructure.MultiDatabaseBackup;
using System.Threading.Tasks;
using ApiControllers.Responses;
using System.Collections.Generic;

namespace CoreStructure.MSSqlServerBackup
{
	public interface IServerInformationService
	{
		/// <summary>
		/// When forceFetch is omitted it is false.
		/// </summary>
		IList<string> GetServerNames(bool forceFetch = false);
		void CheckSmo();
		/// <summary>
		/// When omitted, disableLocking is false and taskId is null. Results arrive as
		/// ServerInformation.
		/// </summary>
		Task<ServerInformation> GetDatabases(DatabaseListRequest requestParams, bool disableLocking = false, Guid? taskId = null);
	}
}
