/*
 * Lists servers and the database names on each one, either with default access or with an explicit
 * login and password.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreStructure.MultiDatabaseBackup
{
	public interface IServerInformationProvider
	{
		ICollection<string> GetServers();
		Task<List<string>> GetDatabaseNames(string serverName);
		Task<List<string>> GetDatabaseNames(string serverName, string login, string password);
	}
}
