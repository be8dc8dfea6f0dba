/*
 * Disposable source of connection helpers.
 */
using System;
using System.Data.SQLite;

namespace DbCommonTools
{
    public interface ISQLiteConnectionProvider : IDisposable
    {
        SQLiteConnectionHelper GetConnectionHelper();
    }
}
