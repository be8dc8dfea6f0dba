/*
 * Contract for one step that changes a database, run on a connection supplied by the caller.
 */
using System.Data.SQLite;

namespace DbCommonTools
{
    public interface IDatabaseUpgradeModule
    {
        void RunUpgrade(SQLiteConnection connection);
    }
}
