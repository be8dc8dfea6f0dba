/*
 * Thin wrapper that exposes a connection and reports its own disposal through OnDisposeEvent. Open
 * and Close do nothing, so the connection's lifetime belongs to whoever created it.
 */
using System;
using System.Data.SQLite;

namespace DbCommonTools
{
    public class SQLiteConnectionHelper : IDisposable
    {
        private SQLiteConnection _connection;

        public SQLiteConnection Connection
        {
            get { return _connection; }
        }

        public SQLiteConnectionHelper(SQLiteConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Raised with a null sender; SQLiteConnectionProvider listens to it to release its lock.
        /// </summary>
        internal event EventHandler<EventArgs> OnDisposeEvent;

        private void OnDispose()
        {
            if (OnDisposeEvent != null)
            {
                OnDisposeEvent(null, EventArgs.Empty);
            }
        }

        public void Open()
        {
        }

        public void Close()
        {
        }

        /// <summary>
        /// Does not close or dispose the connection.
        /// </summary>
        public void Dispose()
        {
            OnDispose();
        }
    }
}
