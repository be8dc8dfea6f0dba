/*
 * Upgrade module that runs one fixed SQL script on the connection it is given.
 */
using System.Collections.Generic;
using System.Data.SQLite;

namespace DbCommonTools
{
    public class DatabaseScriptUpgrade : IDatabaseUpgradeModule
    {
        private readonly string _script;

        public DatabaseScriptUpgrade(string script)
        {
            _script = script;
        }

        public void RunUpgrade(SQLiteConnection connection)
        {
            using (var command = connection.CreateCommand())
            {
                // GetCommands yields the whole script as a single entry, and one command object is
                // reused for every entry.
                var commands = GetCommands(_script);
                foreach (var cmd in commands)
                {
                    command.CommandText = cmd;
                    command.ExecuteNonQuery();
                }
            }
        }

        private IEnumerable<string> GetCommands(string script)
        {
            return new string[] { script };
        }
    }
}
