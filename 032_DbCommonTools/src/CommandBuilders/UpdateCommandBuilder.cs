/*
 * Builds an UPDATE that sets each column given to AddParameter from its own placeholder, followed
 * by the optional where condition.
 */
using System;
using System.Data.SQLite;

namespace DbCommonTools.CommandBuilders
{
    public class UpdateCommandBuilder : CommandBuilderWithWhereCondition
    {
        private string _tableName;

        public UpdateCommandBuilder(string tableName)
        {
            if (tableName == null)
            {
                throw new ArgumentNullException("tableName");
            }
            _tableName = tableName;
        }

        public override void BuildCommand(SQLiteCommand command)
        {
            bool first = true;
            string query = "";
            // An update with nothing to set throws IndexOutOfRangeException instead of producing a
            // statement.
            if (_parameters.Count == 0)
            {
                throw new IndexOutOfRangeException("No parameters has been added to the query");
            }
            // Columns "Name" and "Size" produce `Name`=@Name, `Size`=@Size.
            foreach (var parameter in _parameters)
            {
                string parameterName = GetParameterName(parameter.ParameterName, null);
                if (first)
                {
                    query = string.Format("`{0}`={1}", parameter.ParameterName, parameterName);
                    first = false;
                }
                else
                {
                    query = string.Format("{0}, `{1}`={2}", query, parameter.ParameterName, parameterName);
                }

                command.Parameters.Add(parameterName, parameter.DbType);
            }

            // SET placeholders are added to the command before the where parameters. A where
            // component on a column that is also being set needs a suffix, since both would
            // otherwise use a name such as "@ID"; suffix "old" gives "@ID_old".
            string whereQuery = BuildWhereCondition(command);

            command.CommandText = string.Format("UPDATE `{0}` SET {1} {2}", _tableName, query, whereQuery);
        }
    }
}
