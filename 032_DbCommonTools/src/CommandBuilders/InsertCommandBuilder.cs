/*
 * Builds a parameterized INSERT for one table from the columns given to AddParameter, followed by
 * a query for the new row id.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace DbCommonTools.CommandBuilders
{
    public class InsertCommandBuilder : CommandBuilder
    {
        private string _tableName;

        public InsertCommandBuilder(string tableName)
        {
            // Null and empty table names are both rejected.
            if (String.IsNullOrEmpty(tableName))
            {
                throw new ArgumentException("TableName");
            }
            _tableName = tableName;
        }

        public override void BuildCommand(SQLiteCommand insertCommand)
        {
            string query = "";
            string parameters = "";
            // An insert without columns is rejected before any text is built.
            if (_parameters.Count <= 0)
            {
                throw new ArgumentException("No parameters added");
            }

            // Each column name appears twice: back-quoted in the column list and as an '@'
            // placeholder in the VALUES list. Columns "Name" and "Size" give (`Name`, `Size`)
            // VALUES (@Name, @Size).
            bool isFirst = true;
            foreach (var param in _parameters)
            {
                string attr = string.Format("`{0}`", param.ParameterName);
                string parameterName = GetParameterName(param.ParameterName, null);
                if (isFirst)
                {
                    query = attr;
                    parameters = parameterName;
                    isFirst = false;
                }
                else
                {
                    query = query + ", " + attr;
                    parameters = parameters + ", " + parameterName;
                }

                // Placeholders are added without values; the caller fills them through
                // GetParameter before executing.
                insertCommand.Parameters.Add(parameterName, param.DbType);
            }
            // The trailing SELECT last_insert_rowid() makes a scalar execution return the rowid of
            // the inserted row.
            insertCommand.CommandText = string.Format(@"INSERT INTO `{0}` ({1}) VALUES ({2}); SELECT last_insert_rowid(); ", _tableName, query, parameters);
        }
    }
}
