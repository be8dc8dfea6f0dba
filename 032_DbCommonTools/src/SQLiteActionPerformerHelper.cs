/*
 * Base class that runs database work through an ISQLiteConnectionProvider. Each Perform method
 * takes a helper from the provider, hands its connection to a delegate and disposes the helper
 * afterwards; with SQLiteConnectionProvider this holds that provider's lock for the whole delegate
 * call. Transaction variants wrap the delegate in a transaction that is committed only after it
 * returns. GetAll builds a list by running a prepared select and mapping each row. Disposing this
 * object also disposes the provider.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using NLog;

namespace DbCommonTools
{
    public class SQLiteActionPerformerHelper: IDisposable
    {
        /// <summary>
        /// These delegate types let subclasses pass lambdas that receive the connection, and
        /// optionally the transaction, and either return a result or nothing.
        /// </summary>
        protected delegate T DatabaseAction<T>(SQLiteConnection connection);

        protected delegate T TransactionDatabaseAction<T>(SQLiteConnection connection, SQLiteTransaction transaction);

        protected delegate void SimpleDatabaseAction(SQLiteConnection connection);

        protected delegate void SimpleTransactionDatabaseAction(SQLiteConnection connection, SQLiteTransaction transaction);

        protected delegate void PrepareSelectAll(SQLiteCommand cmd);

        protected delegate T ReadSingleItem<T>(SQLiteDataReader reader);

        private readonly ISQLiteConnectionProvider _connectionProvider;

        protected readonly NLog.ILogger _logger;

        public SQLiteActionPerformerHelper(ISQLiteConnectionProvider connectionProvider, NLog.ILogger logger)
        {
            _connectionProvider = connectionProvider;
            _logger = logger;
        }

        protected T PerformSimpleDatabaseAction<T>(DatabaseAction<T> databaseAction)
        {
            T resultHolder;
            // The using block disposes the helper even when the action throws, so the provider is
            // released on every path, although Close is skipped in that case.
            using (var helper = _connectionProvider.GetConnectionHelper())
            {
                helper.Open();

                resultHolder = databaseAction.Invoke(helper.Connection);

                helper.Close();
            }
            return resultHolder;
        }

        protected T PerformTrasactionDatabaseAction<T>(TransactionDatabaseAction<T> databaseAction)
        {
            // Runs the transaction inside the plain action, so it starts and ends while the
            // provider is held.
            return PerformSimpleDatabaseAction<T>((connection) =>
            {
                T res;
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    res = databaseAction.Invoke(connection, transaction);
                    // Commit runs only after a successful return; if the action throws, disposing
                    // the uncommitted transaction rolls it back.
                    transaction.Commit();
                }
                return res;
            });
        }

        protected void PerfromSimpleVoidDatabaseAction(SimpleDatabaseAction databaseAction)
        {
            using (var helper = _connectionProvider.GetConnectionHelper())
            {
                helper.Open();

                databaseAction.Invoke(helper.Connection);

                helper.Close();
            }
        }

        protected void PerformTransactionVoidDatabaseAction(SimpleTransactionDatabaseAction databaseAction)
        {
            PerfromSimpleVoidDatabaseAction((connection) =>
            {
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    databaseAction.Invoke(connection, transaction);
                    transaction.Commit();
                }
            });
        }

        protected ICollection<T> GetAll<T>(PrepareSelectAll prepareSelectAllDelegate,
            ReadSingleItem<T> readerDelegate)
        {
            // Filled inside the action and returned only after the reader, command and helper have
            // been disposed.
            List<T> filesData = new List<T>();
            PerfromSimpleVoidDatabaseAction(connection =>
            {
                using (SQLiteCommand cmd = connection.CreateCommand())
                {
                    // The preparing delegate must set the whole query on the fresh command,
                    // because the query runs with no parameter values set.
                    prepareSelectAllDelegate.Invoke(cmd);
                    using (SQLiteDataReader reader = CommonDBHelpers.PerformSelectParameterlessQuery(cmd))
                    {
                        while (reader.Read())
                        {
                            // Called once per row, with the reader positioned on that row.
                            T dataItem = readerDelegate.Invoke(reader);
                            filesData.Add(dataItem);
                        }
                    }
                }
            });
            return filesData;
        }

        public void Dispose()
        {
            // Disposes the provider passed to the constructor, so that provider must not be shared
            // with code that still needs it.
            _connectionProvider.Dispose();
        }
    }
}
