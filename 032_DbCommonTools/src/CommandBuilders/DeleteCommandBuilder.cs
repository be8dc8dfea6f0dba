/*
 * Builds a DELETE statement for one table whose only parameters come from the where condition.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace DbCommonTools.CommandBuilders
{
    public class DeleteCommandBuilder : CommandBuilderWithWhereCondition
    {
        private string _tableName;

        public DeleteCommandBuilder(string tableName)
        {
            if (tableName == null)
            {
                throw new ArgumentNullException("tableName");
            }
            _tableName = tableName;
        }

        /// <summary>
        /// Column parameters have no place in a DELETE, so adding one always throws
        /// NotSupportedException.
        /// </summary>
        public override CommandBuilder AddParameter(string name, DbType type)
        {
            throw new NotSupportedException("Operation not supported");
        }

        public override void BuildCommand(SQLiteCommand command)
        {
            string whereCommand = BuildWhereCondition(command);
            // With no where condition the text is "DELETE FROM table " and it removes every row.
            command.CommandText = string.Format("DELETE FROM {0} {1}", _tableName, whereCommand);
        }
    }
}
