/*
 * Queries a PostgreSQL server by address, port, login and password for three things: whether a
 * database exists, the database names, and the server Version. Each query is asynchronous and
 * cancellable.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Npgsql;

namespace CoreStructure.PostgreSQLBackup
{
	public interface IPostgresInfoProvider
	{
		/// <summary>
		/// Nothing in the contract stores connection details, so every call carries them again.
		/// </summary>
		Task<bool> IsDatabaseExist(string serverAddress, int port, string login, string password, string databaseName, CancellationToken cancellationToken);
		Task<List<string>> GetDatabaseNames(string serverAddress, int port, string login, string password, CancellationToken cancellationToken);
		Task<Version> GetServerVersion(string serverAddress, int port, string login, string password, CancellationToken cancellationToken);
	}
}
