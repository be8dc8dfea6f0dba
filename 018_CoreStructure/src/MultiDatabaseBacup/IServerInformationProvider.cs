using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreStructure.MultiDatabaseBacup
{
    /// <summary>
    /// Lists SQL Server instances and the database names on one instance, with or without explicit
    /// credentials.
    /// </summary>
    public interface IServerInformationProvider
    {
        /// <summary>
        /// Get the list of all available SQL server
        /// </summary>
        ICollection<string> GetServers();

        /// <summary>
        /// Get the list of all databases on a particular server
        /// </summary>
        /// <param name="serverName">ServerName/ServerName\InstanceName</param>
        Task<List<string>> GetDatabaseNames(string serverName);

        /// <summary>
        /// Get the list of all databases on a particular server
        /// </summary>
        /// <param name="serverName">ServerName/ServerName\InstanceName</param>
        /// <param name="login">login</param>
        /// <param name="password">password</param>
        /// <returns>Database names</returns>
        Task<List<string>> GetDatabaseNames(string serverName, string login, string password);
    }
}
