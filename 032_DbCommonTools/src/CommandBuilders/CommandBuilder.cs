/*
 * Base for fluent SQLite command builders. Subclasses collect column parameters through
 * AddParameter, and BuildCommand then writes CommandText and adds placeholder parameters to a
 * caller's command. The static helpers turn a column name and an optional suffix into the
 * '@'-prefixed placeholder name that builders write into SQL. They also look that parameter up on
 * a built command so the caller can set its value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace DbCommonTools.CommandBuilders
{
    public abstract class CommandBuilder
    {
        /// <summary>
        /// Holds raw column names without '@'; the prefix is added only when a command is built.
        /// </summary>
        protected List<SQLiteParameter> _parameters = new List<SQLiteParameter>();

        protected CommandBuilder()
        {
        }

        /// <summary>
        /// Names match case-insensitively. Re-adding "Id" after "ID" with the same DbType does
        /// nothing and returns this, while a different DbType throws ArgumentException.
        /// </summary>
        public virtual CommandBuilder AddParameter(string name, DbType type)
        {
            SQLiteParameter addedParameter = new SQLiteParameter(name, type);
            foreach (SQLiteParameter parameter in _parameters)
            {
                if (parameter.ParameterName.Equals(addedParameter.ParameterName, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (parameter.DbType == addedParameter.DbType)
                    {
                        return this;
                    }
                    else
                    {
                        throw new ArgumentException("Parameter with same name has already been added");
                    }
                }
            }
            _parameters.Add(addedParameter);
            return this;
        }

        public abstract void BuildCommand(SQLiteCommand command);

        public static SQLiteParameter GetParameter(SQLiteCommand command, string parameterName)
        {
            return GetParameter(command, parameterName, null);
        }

        public static SQLiteParameter GetParameter(SQLiteCommand command, string parameterName, string suffix)
        {
            // Looks the parameter up by its full placeholder name, so the caller can assign its
            // Value before executing.
            return command.Parameters[GetParameterName(parameterName, suffix)];
        }

        public static string GetParameterName(string parameter, string suffix)
        {
            if (suffix == null)
            {
                suffix = "";
            }
            else if (!String.IsNullOrEmpty(suffix))
            {
                suffix = "_" + suffix;
            }
            return "@" + parameter + suffix;
        }
    }
}
