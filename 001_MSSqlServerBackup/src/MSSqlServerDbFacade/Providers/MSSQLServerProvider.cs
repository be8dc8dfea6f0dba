/*
 * Collects the SQL Server instance names on the local machine from three sources: SMO enumeration,
 * the registry's InstalledInstances value, and running Windows services whose names start with
 * MSSQL$. These are merged into one list without duplicates. SMO names are taken as they come,
 * while registry and service instance names are turned into machine or machine\instance form
 * before the duplicate check. The list is cached per provider object, but the lock is static, so
 * fetches by all instances run one at a time. Failures in the registry and service sources are
 * logged and leave those sources empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Management;
using Helpers.Logging;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.Win32;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.MSSqlServerDbFacade.Interfaces;
using NLog;

namespace MSSqlServerBackup.MSSqlServerDbFacade.Providers
{
    public class MSSQLServerProvider : IMSSQLServerProvider
    {
        /// <summary>
        /// Cached result, where null means not fetched yet. The same list object is handed to every
        /// caller, so a caller that changes it changes the cache.
        /// </summary>
        private List<string> fetchedServersNames;
        private static readonly object _serversFetchLock = new object();
        private readonly NLog.ILogger _logger;

        private const string DefaultSQLServerInstanceName = "MSSQLSERVER";
        private const string SQLServerInstancesRegistryPath = @"SOFTWARE\Microsoft\Microsoft SQL Server";
        private const string SQLServerInstancesRegistyKeyName = "InstalledInstances";
        private const string MSSqlServerInstanceIdentifier = "MSSQL$";

        public MSSQLServerProvider(NLog.ILogger logger)
        {
            _logger = logger;
        }

        public ICollection<string> GetMSSQLServers(bool forceFetch = false)
        {
            lock(_serversFetchLock)
            {
                // forceFetch discards the cache and rebuilds the list from all three sources.
                if(!forceFetch && fetchedServersNames != null)
                {
                    return fetchedServersNames;
                }

                fetchedServersNames = new List<string>();
                fetchedServersNames.AddRange(GetServersBySMO());

                IEnumerable<string> sqlInstances = ListSqlInstancesFromRegistry();
                AddOnlyNewServerInstances(fetchedServersNames, sqlInstances);

                IEnumerable<string> sqlInstancesFromCmd = ListSqlInstancesFromSystemRegisteredServices();
                AddOnlyNewServerInstances(fetchedServersNames, sqlInstancesFromCmd);

                return fetchedServersNames;
            }
        }

        private ICollection<string> GetServersBySMO()
        {
            try
            {
                var servers = new List<string>();
                try
                {
                    // true limits the enumeration to local instances. Any error inside it is
                    // logged as a warning, and the names read so far are kept.
                    DataTable table = SmoApplication.EnumAvailableSqlServers(true);
                    foreach(DataRow row in table.Rows)
                    {
                        servers.Add(row["Name"].ToString());
                    }
                }
                catch(Exception ex)
                {
                    _logger.Warn(ex);
                }

                return servers;
            }
            catch(FileNotFoundException ex)
            {
                // A missing-assembly error whose message carries this token becomes
                // SMOLibraryNotInstalledException; any other FileNotFoundException is rethrown
                // unchanged.
                if(ex.Message.Contains("PublicKeyToken=89845dcd8080cc91"))
                {
                    throw new SMOLibraryNotInstalledException(ex);
                }
                throw;
            }
        }

        private IEnumerable<string> ListSqlInstancesFromRegistry()
        {
            var sqlInstancesFromRegistry = new List<string>();
            try
            {
                string[] serversFromRegistry = GetServersFromRegistry();
                if(serversFromRegistry != null)
                {
                    // Null or empty entries in the registry value are dropped here.
                    sqlInstancesFromRegistry.AddRange(serversFromRegistry.Where(s => !string.IsNullOrEmpty(s)));
                }
            }
            catch(Exception ex)
            {
                _logger.Error(ex);
            }

            return sqlInstancesFromRegistry;
        }

        private string[] GetServersFromRegistry()
        {
            using(RegistryKey mssqlRegistry = Registry.LocalMachine.OpenSubKey(SQLServerInstancesRegistryPath))
            {
                // A missing key gives null through ?., and a value that is not a string array
                // gives null through as; both end as an empty array. Example value: {
                // "MSSQLSERVER", "SQLEXPRESS" }.
                return mssqlRegistry?.GetValue(SQLServerInstancesRegistyKeyName) as string[] ?? new string[] { };
            }
        }

        private static IEnumerable<string> ListSqlInstancesFromSystemRegisteredServices()
        {
            try
            {
                ManagementObjectCollection services = GetSystemServices();
                return ExtractOnlyCurrentlyRunningSqlInstancesNames(services);
            }
            catch(Exception ex)
            {
                // This method is static, so it logs through the application-wide logger instead of
                // _logger. Any error, including a failing cast of Started, drops all service
                // results.
                IbardLogManager.ApplicationWideLogger.Error(ex);
            }

            return new List<string>();
        }

        private static ManagementObjectCollection GetSystemServices()
        {
            var scope = new ManagementScope();
            // The default ManagementScope targets the local machine, and only Name and Started are
            // fetched.
            var query = new ObjectQuery("SELECT Name, Started FROM Win32_Service");
            using(var searcher = new ManagementObjectSearcher(scope, query))
            {
                return searcher.Get();
            }
        }

        private static IEnumerable<string> ExtractOnlyCurrentlyRunningSqlInstancesNames(ManagementObjectCollection runningServices)
        {
            var servers = new List<string>();
            foreach(ManagementObject service in runningServices)
            {
                if(IsServiceRunningAndMatchesPrefix(service, MSSqlServerInstanceIdentifier))
                {
                    string rawServiceName = service["Name"] as string;
                    if(string.IsNullOrEmpty(rawServiceName))
                    {
                        continue;
                    }
                    // Strips the six-character prefix; e.g. service MSSQL$SQLEXPRESS gives
                    // SQLEXPRESS. A service named exactly MSSQLSERVER lacks the $ prefix and is
                    // not matched.
                    string sqlInstanceName = rawServiceName.Substring(MSSqlServerInstanceIdentifier.Length);

                    servers.Add(sqlInstanceName);
                }
            }

            return servers;
        }

        private static bool IsServiceRunningAndMatchesPrefix(ManagementObject service, string mssqlInstancePrefix)
        {
            // Unboxing cast: a null Started value throws, and the caller's catch turns that into
            // an empty result.
            bool isRunning = (bool)service["Started"];
            string name = service["Name"] as string;
            return isRunning && !string.IsNullOrEmpty(name) && name.StartsWith(mssqlInstancePrefix);
        }

        private void AddOnlyNewServerInstances(List<string> servers, IEnumerable<string> sqlInstances)
        {
            // Throws NullReferenceException for a null list or sequence; the two callers in
            // GetMSSQLServers never pass null.
            ValidateParameters(servers, sqlInstances);

            foreach(string sqlInstance in sqlInstances)
            {
                if(IsValidInstanceName(sqlInstance))
                {
                    // Read once per instance. An empty machine name throws and aborts the fetch,
                    // since GetMSSQLServers does not catch it.
                    string machineName = GetMachineName();

                    string serverName = BuildFullServerName(machineName, sqlInstance);

                    AddServerIfNotExists(servers, serverName);
                }
            }
        }

        private void ValidateParameters(List<string> servers, IEnumerable<string> sqlInstances)
        {
            if(servers == null)
            {
                _logger.Info("servers is null");
                throw new NullReferenceException("servers");
            }

            if(sqlInstances == null)
            {
                throw new NullReferenceException("sqlInstances");
            }
        }

        private bool IsValidInstanceName(string sqlInstanceFullName)
        {
            if(string.IsNullOrEmpty(sqlInstanceFullName))
            {
                _logger.Info("AddNewInstances - 'sqlInstanceFullName' of 'sqlInstances' collection is null");
                return false;
            }

            return true;
        }

        private string GetMachineName()
        {
            string machineName = Environment.MachineName;
            if(string.IsNullOrEmpty(machineName))
            {
                _logger.Info("System.Environment.MachineName is null");
                throw new NullReferenceException("NetBIOS name is null");
            }

            return machineName;
        }

        private string BuildFullServerName(string machineName, string sqlInstanceFullName)
        {
            // The default instance maps to the bare machine name: on HOST, MSSQLSERVER gives HOST
            // and SQLEXPRESS gives HOST\SQLEXPRESS.
            return sqlInstanceFullName == DefaultSQLServerInstanceName ? machineName : machineName + @"\" + sqlInstanceFullName;
        }

        private void AddServerIfNotExists(List<string> servers, string serverName)
        {
            // Ordinal, case-sensitive match, so two names that differ only in case are both kept.
            if(servers.Find(x => x.Equals(serverName)) == null)
            {
                servers.Add(serverName);
            }
        }
    }
}
