/*
 * Stores crash recovery records as BinaryFormatter blobs in a single SQLite table, where the
 * table's row id is the id the manager uses for each record. Every public operation runs under one
 * private lock through the base class's connection helpers, so calls from different threads on one
 * instance never overlap. Rows that cannot be deserialized come back with a null record, which
 * lets callers delete them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using CoreStructure;
using CoreStructure.CrashRecovery;
using DbCommonTools;
using NLog;

namespace CrashRecoveryLib
{
    internal class DBHelper : SQLiteActionPerformerHelper
    {
        private readonly SerializationBinder _serializationBinder;
        /// <summary>
        /// One formatter with the custom binder is used both to write and to read blobs, so stored
        /// type names are resolved through the binder on every read.
        /// </summary>
        private readonly BinaryFormatter _binaryFormatter;

        private const string CRTableName = "CrashRecovery";
        private const string CRColumnName = "CrashInfo";

        private readonly object _lockObj = new object();

        public DBHelper(ISQLiteConnectionProvider connectionProvider, SerializationBinder binder, ILogger logger)
            : base(connectionProvider, logger)
        {
            _serializationBinder = binder;
            _binaryFormatter = new BinaryFormatter();
            _binaryFormatter.Binder = _serializationBinder;
        }

        /// <summary>
        /// Enlists the command in the caller's transaction, so every delete it runs commits or
        /// rolls back together.
        /// </summary>
        private SQLiteCommand CreateCommandWithTransaction(SQLiteConnection connection, SQLiteTransaction transaction)
        {
            SQLiteCommand command = connection.CreateCommand();
            command.Transaction = transaction;
            return command;
        }

        /// <summary>
        /// Returns every stored row as a pair of record and id; a row whose blob cannot be read
        /// yields a null record instead of stopping the whole read.
        /// </summary>
        public ICollection<Pair<ICrashRecoveryInfo, long>> GetAllInfo()
        {
            var infoList = new List<Pair<ICrashRecoveryInfo, long>>();
            lock (_lockObj)
            {
                PerfromSimpleVoidDatabaseAction(
                    (connection) =>
                    {
                        using (var selectCommand = CommonDBHelpers.CreateSelectAllOrderByID(connection, CRTableName))
                        {
                            var reader = CommonDBHelpers.PerformSelectParameterlessQuery(selectCommand);
                            // An empty table returns an empty list.
                            if (!reader.HasRows)
                            {
                                reader.Close();
                                return;
                            }
                            while (reader.Read())
                            {
                                long id;
                                var info = Read(reader, out id);
                                infoList.Add(new Pair<ICrashRecoveryInfo, long>(info, id));
                            }
                            reader.Close();
                        }
                    }
                );
            }
            return infoList;
        }

        /// <summary>
        /// Returns true only when exactly one row was deleted, so an id that is already gone gives
        /// false.
        /// </summary>
        public bool DeleteByID(long id)
        {
            lock (_lockObj)
            {
                return PerformSimpleDatabaseAction(
                (connection) =>
                {
                    using (var deleteCommand = connection.CreateCommand())
                    {
                        CommonDBHelpers.PrepareDeleteByID(deleteCommand, CRTableName);
                        return CommonDBHelpers.PerformDeleteByID(deleteCommand, id) == 1;
                    }
                }
                );
            }
        }

        /// <summary>
        /// Deletes, in one transaction, only the entries marked RemoveInfoFromMemoryAndDatabase,
        /// reusing one prepared command for each id; entries with any other behaviour keep their
        /// rows.
        /// </summary>
        internal void DeleteAllMarked(ICollection<Pair<long, CoreStructure.CrashRecovery.BehaviourAfterRecovery>> removalList)
        {
            lock (_lockObj)
            {
                PerformTransactionVoidDatabaseAction(
                (connection, transaction) =>
                {
                    using (var deleteCommand = CreateCommandWithTransaction(connection, transaction))
                    {
                        CommonDBHelpers.PrepareDeleteByID(deleteCommand, CRTableName);
                        foreach (var pair in removalList)
                            if (pair.Value == BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase)
                                CommonDBHelpers.PerformDeleteByID(deleteCommand, pair.Key);
                    }
                }
                );
            }
        }

        /// <summary>
        /// Serialization happens before the lock is taken, so a record that cannot be serialized
        /// throws before the database is touched.
        /// </summary>
        public long? Insert(ICrashRecoveryInfo info)
        {
            byte[] data = GetData(info);
            lock (_lockObj)
            {
                return PerformSimpleDatabaseAction(
                    (connection) =>
                    {
                        using (var insertCommand = connection.CreateCommand())
                        {
                            PrepareInsertCommand(insertCommand);
                            insertCommand.Parameters["@info"].Value = data;
                            // The SELECT appended to the insert returns the new row's id from the
                            // same connection, and that id becomes the record's id.
                            return (long?)insertCommand.ExecuteScalar();
                        }
                    }
                );
            }
        }

        private void PrepareInsertCommand(SQLiteCommand command)
        {
            command.CommandText = string.Format("INSERT INTO `{0}` (`{1}`) VALUES ( @info ); SELECT last_insert_rowid(); ", CRTableName, CRColumnName);
            command.Parameters.Add("@info", DbType.Binary);
        }

        private byte[] GetData(ICrashRecoveryInfo info)
        {
            var memoryStream = new MemoryStream();
            _binaryFormatter.Serialize(memoryStream, info);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// The id is read before deserializing so the log entry can name the failing row; an
        /// invalid cast, a serialization error or a result that is not an ICrashRecoveryInfo all
        /// return null, while other exceptions propagate out of GetAllInfo.
        /// </summary>
        private ICrashRecoveryInfo Read(SQLiteDataReader reader, out long id)
        {
            byte[] binaryInfo = reader[CRColumnName] as byte[];
            id = (long)reader["ID"];
            var memoryStream = new MemoryStream(binaryInfo);
            try
            {
                return _binaryFormatter.Deserialize(memoryStream) as ICrashRecoveryInfo;
            }
            catch (InvalidCastException ex)
            {
                _logger.Info(string.Format("Nie można odczytać wiadomości CRI na pozycji: {0}", id), ex);
                return null;
            }
            catch (SerializationException ex)
            {
                _logger.Info(string.Format("Nie można odczytać wiadomości CRI na pozycji: {0}", id), ex);
                return null;
            }
        }
    }
}
