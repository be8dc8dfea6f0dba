/*
 * Hands out helpers over a single shared connection and serializes their use with a monitor.
 * GetConnectionHelper opens the connection if needed, enters the lock and returns a helper whose
 * disposal exits it. Monitor locks belong to a thread, so each helper must be disposed on the
 * thread that obtained it. Because the lock is reentrant, one thread may hold several helpers at
 * once.
 */
using System;
using System.Data.SQLite;
using System.Threading;

namespace DbCommonTools
{
    public class SQLiteConnectionProvider : ISQLiteConnectionProvider
    {
        private SQLiteConnection _connection;
        private string _connectionString;

        private static string BuildSimpleConnectionString(string pathToDatabase)
        {
            // A path data.db yields Data Source="data.db".
            return "Data Source=\"" + pathToDatabase + "\"";
        }

        public SQLiteConnectionProvider(string pathToDatabase)
        {
            _connectionString = BuildSimpleConnectionString(pathToDatabase);
            _connection = new SQLiteConnection(_connectionString);
        }

        private object _connectionLock = new object();

        public SQLiteConnectionHelper GetConnectionHelper()
        {
            // After Dispose the connection is null and is recreated here, so the provider stays
            // usable.
            if (_connection == null)
                _connection = new SQLiteConnection(_connectionString);
            if (_connection.State == System.Data.ConnectionState.Closed)
            {
                _connection.Open();
            }

            SQLiteConnectionHelper helper = new SQLiteConnectionHelper(_connection);
            helper.OnDisposeEvent += helper_OnDispose;
            // Entered only after the connection is open, and held until the helper raises its
            // dispose event.
            Monitor.Enter(_connectionLock);
            return helper;
        }
        void helper_OnDispose(object sender, EventArgs e)
        {
            Monitor.Exit(_connectionLock);
        }

        public void Dispose()
        {
            // Waits for helpers held by other threads before closing and disposing the connection.
            Monitor.Enter(_connectionLock);
            if (_connection == null)
            {
                Monitor.Exit(_connectionLock);
                return;
            }
            _connection.Close();
            _connection.Dispose();
            _connection = null;
            Monitor.Exit(_connectionLock);
        }
    }
}
