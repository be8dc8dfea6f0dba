/*
 * Static helpers for ad hoc table commands that either write CommandText into a caller's command
 * or run a command prepared earlier. Prepare and Perform methods pair up. One prepared command
 * holding an "@ID" parameter can therefore be executed repeatedly with different ids.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace DbCommonTools
{
    public class CommonDBHelpers
    {
        public static void PrepareSelectAll(SQLiteCommand command, string table)
        {
            string commandSql = string.Format("SELECT * FROM `{0}`", table);

            command.CommandText = commandSql;
        }

        public static void PrepareSelectByID(SQLiteCommand command, string table, long ID)
        {
            // The id is written into the text as a number, so this command has no parameters.
            string commandSql = string.Format("SELECT * FROM `{0}` WHERE `ID`={1}", table, ID);

            command.CommandText = commandSql;
        }

        public static SQLiteCommand CreateSelectAllOrderByID(SQLiteConnection connection, string table)
        {
            var command = connection.CreateCommand();
            command.CommandText = string.Format("SELECT * FROM `{0}` ORDER BY `ID`", table);
            return command;
        }

        public static void PrepareDeleteByID(SQLiteCommand command, string table)
        {
            string commandSql = string.Format("DELETE FROM `{0}` WHERE `ID`=@ID", table);
            command.CommandText = commandSql;
            // Only the placeholder is added here; PerformDeleteByID sets its value.
            command.Parameters.Add("@ID", DbType.Int64);
        }

        public static int PerformDeleteByID(SQLiteCommand command, long ID)
        {
            // Requires a command that already holds an "@ID" parameter and returns the number of
            // rows affected.
            command.Parameters["@ID"].Value = ID;
            return command.ExecuteNonQuery();
        }

        public static SQLiteDataReader PerformSelectByIDQuery(SQLiteCommand command, long ID)
        {
            // Also expects an existing "@ID" parameter; the caller owns the returned reader and
            // must dispose it.
            command.Parameters["@ID"].Value = ID;
            return command.ExecuteReader();
        }
        public static SQLiteDataReader PerformSelectParameterlessQuery(SQLiteCommand command)
        {
            return command.ExecuteReader();
        }

        public static void ResetCommandTextAndParameters(SQLiteCommand command)
        {
            // Clears the text and parameters so the same command object can be prepared again.
            command.CommandText = "";
            command.Parameters.Clear();
        }

        /// <summary>
        /// DBNull becomes default(T), such as null for strings or 0 for long. Anything else is
        /// unboxed, so T must match the stored runtime type; a boxed long read as int throws
        /// InvalidCastException.
        /// </summary>
        public static T ConvertDBValue<T>(Object obj)
        {
            if (obj == DBNull.Value)
            {
                return default(T);
            }
            return (T)obj;
        }
    }
}
