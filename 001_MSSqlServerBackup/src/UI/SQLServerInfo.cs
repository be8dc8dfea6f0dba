using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MSSqlServerBackup.DbFacadeInterfaces;
using Helpers.Logging;
using Microsoft.Win32;
using NLog;

namespace MSSqlServerBackup.UI
{
	/// <summary>
	/// This class should not create SqlDataSourceEnumerator in constructor because any exception
	/// inside constructor will terminate the UI. SqlDataSourceEnumerator throw when
	/// 1) SQL service is not installed. Net.Tcp.Port Sharing service is set to disable.
	/// 2) TCP/IP protocol is not enabled for SQL Server.
	/// </summary>
	public class SQLServerInfo : ISQLServerInfo
	{
		private ISmoWrapper _smoWrapper;
		private readonly ILogger _logger;

		private const string DefaultSQLServerInstanceName = "MSSQLSERVER";
		private const string SQLServerInstancesRegistryPath = @"SOFTWARE\Microsoft\Microsoft SQL Server";
		private const string SQLServerInstancesRegistyKeyName = "InstalledInstances";

		public SQLServerInfo(ISmoWrapper smoWrapper, ILogger logger)
		{
			_smoWrapper = smoWrapper;
			_logger = logger;
		}

		/// <summary>
		/// Finds servers. Includes servers from SqlDataSourceEnumerator and not present
		/// in SqlDataSourceEnumerator but present in Windows Registry.
		/// </summary>
		public ICollection<string> GetServers()
		{
			var servers = new List<string>();
			servers.AddRange(_smoWrapper.GetServers());

			var registryInstances = ListRegistryInstances();
			AddNewInstances(servers, registryInstances);

			var serviceInstances = ListServiceInstances();
			AddNewInstances(servers, serviceInstances);

			return servers;
		}
		/// <summary>
		/// Only started services named "MSSQL$&lt;instance&gt;" count, yielding the instance name
		/// after the prefix; the default instance service lacks that prefix and is not found here.
		/// </summary>
		private static IEnumerable<string> ListServiceInstances()
		{
			var retVal = new List<string>();
			try
			{
				string prefix = "MSSQL$";

				ManagementScope oMs = new ManagementScope();
				ObjectQuery query = new ObjectQuery("SELECT Name, Started FROM Win32_Service");
				using (ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, query))
				using (ManagementObjectCollection oReturnCollection = oSearcher.Get())
				{
					foreach (ManagementObject item in oReturnCollection)
					{
						bool isStarted = (bool)item["Started"];
						if (isStarted)
						{
							string name = item["Name"] as string;
							if (name.StartsWith(prefix))
							{
								string instanceName = name.Substring(prefix.Length, name.Length - prefix.Length);
								retVal.Add(instanceName);
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				IbardLogManager.ApplicationWideLogger.Error(exc);
			}

			return retVal;
		}
		private IEnumerable<string> ListRegistryInstances()
		{
			var retVal = new List<string>();

			try
			{
				// A missing registry key throws here, is caught below, and yields an empty list.
				string[] retValNames = (string[])Registry.LocalMachine.OpenSubKey(SQLServerInstancesRegistryPath).GetValue(SQLServerInstancesRegistyKeyName);
				if (retValNames == null || retValNames.Length == 0)
				{
					return retVal;
				}

				retVal.AddRange(retValNames.Where(s => !string.IsNullOrEmpty(s)));
			}
			catch (Exception exc)
			{
				_logger.Error(exc);
			}

			return retVal;
		}
		/// <summary>
		/// Adds "machine\instance" names, or the bare machine name for the default instance,
		/// skipping ones already present with case-sensitive comparison.
		/// </summary>
		private void AddNewInstances(List<string> servers, IEnumerable<string> sqlInstances)
		{
			if (servers == null)
			{
				_logger.Info("servers is null");
				throw new NullReferenceException("servers");
			}

			if (sqlInstances == null)
			{
				throw new NullReferenceException("servers");
			}

			// I use iteration and "Find" instead Except, Union linq extensions because it doesn't have
			// some others needed linq extensions. And it isn't too big performance penalty here.
			foreach (string sqlInstanceFullName in sqlInstances)
			{
				// Empty entries are logged and skipped rather than failing the whole list.
				if (string.IsNullOrEmpty(sqlInstanceFullName))
				{
					_logger.Info("AddNewInstances - 'sqlInstanceFullName' of 'sqlInstances' collection is null");
					continue;
				}

				// When retValNames == {"Instance1"}, then we add "machine\Instance1".
				//	When a server has default name (it has value "MSSQLSERVER" in registry) then
				//	a SqlDataSourceEnumerator returns an ordinary machine name without default name "MSSQLSERVER".
				var serverName = Environment.MachineName;
				if (string.IsNullOrEmpty(serverName))
				{
					_logger.Info("System.Environment.MachineName is null");
					throw new NullReferenceException("NetBIOS name is null");
				}

				if (sqlInstanceFullName != DefaultSQLServerInstanceName)
				{
					serverName += @"\" + sqlInstanceFullName;
				}

				if (servers.Find(x => x.Equals(serverName)) == null)
				{
					servers.Add(serverName);
				}
			}
		}

		/// <summary>
		/// Returns false when no SMO wrapper was supplied instead of throwing.
		/// </summary>
		public bool LoadSMO()
		{
			if (_smoWrapper == null)
			{
				return false;
			}

			return _smoWrapper.LoadSmo();
		}
	}
}
