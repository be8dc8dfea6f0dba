/*
 * Sets up an SQLite-backed activity store. The constructor deletes the database file at the
 * configured path, then keeps a connection string, an unopened connection, the table name and a
 * serializer. AddOrOverwrite and EnsureRemoved finish without any effect, and GetAllActivities
 * returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.Activities;
using Dapper;
using Microsoft.Data.Sqlite;

namespace ActivitiesImpl
{
    public class SqliteActivityStorage<T> : Activities.IActivitiesLocalStorage<T>where T : Activities.IActivity
    {
        private readonly string _connectionString;
        private readonly SqliteConnection _connection;
        private readonly string TableName;
        private readonly IActivitySerializer<T> _serializer;
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();


        public SqliteActivityStorage(SqliteActivityStorageDatabaseOptions<T> options, IActivitySerializer<T> serializer)
        {
            // File.Delete does nothing when the file is absent but throws if its directory is
            // missing. Each construction starts with no database file, so data from an earlier run
            // is gone.
            System.IO.File.Delete(options.FullFilePath);
            
            _serializer = serializer;
            _connectionString = options.ConnectionString;
            // The connection is created here but not opened.
            _connection = new SqliteConnection(_connectionString);
            TableName = options.TableName;
            EnsureTableExist();
        }

        public async Task AddOrOverwrite(T activity, CancellationToken cancellationToken)
        {
         
        }

        public async Task EnsureRemoved(Guid activityKey, CancellationToken cancellationToken)
        {
        
        }

        public async Task<IList<T>> GetAllActivities(CancellationToken cancellationToken)
        {
            // Returns a fresh empty list, so ActivityBackendTransfer finds nothing to send through
            // this store.
            return new List<T>();
        }

        private void EnsureTableExist()
        {
            
        }

        /// <summary>
        /// Holds an id and a JSON string, both as text.
        /// </summary>
        private class ActivityModel
        {
            public string ActivityId { get; set; }
            public string JSONMessage { get; set; }
        }   
    }

    /// <summary>
    /// Builds the SQLite connection string from the file path, so the path /data/a.db gives "data
    /// source=/data/a.db".
    /// </summary>
    public class SqliteActivityStorageDatabaseOptions<T> where T : Activities.IActivity
    {
        public string ConnectionString { get; }
        public string FullFilePath { get; }
        public string TableName { get; }


        public SqliteActivityStorageDatabaseOptions(string fullFilePath, string tableName)
        {
            FullFilePath = fullFilePath;
            ConnectionString = $"data source={fullFilePath}";
            TableName = tableName;
        }

     
    }
}
