/*
 * Contract for bringing a named SQL Server database online through given connection details,
 * asynchronously and with cancellation.
 */
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.FunctionalSubsystems.Crypt;
using System.Threading.Tasks;
using MSSqlServerBackup;
using System.Threading;
using Microsoft.SqlServer.Management.Smo;
using CoreStructure.ApiContracts.ApiRequests;

namespace CoreStructure.MSSqlServerBackup
{
	public interface IDatabaseOnlineSwitcher
	{
		Task BringOnline(ServerConnectionInfo connectionInfo, string databaseName, CancellationToken cancellationToken);
	}
}
