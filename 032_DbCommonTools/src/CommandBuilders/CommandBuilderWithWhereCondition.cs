/*
 * Adds an optional where clause to command builders. AddWhereCondition stores one
 * WhereConditionBuilder, and subclasses call BuildWhereCondition while building to copy its
 * parameters onto the command and get the clause text.
 */
using System.Data.SQLite;

namespace DbCommonTools.CommandBuilders
{
    public abstract class CommandBuilderWithWhereCondition : CommandBuilder
    {
        private WhereConditionBuilder _whereCond = null;

        protected CommandBuilderWithWhereCondition()
        {
        }

        /// <summary>
        /// Replaces any earlier condition; passing null removes it.
        /// </summary>
        public CommandBuilderWithWhereCondition AddWhereCondition(WhereConditionBuilder whereCondition)
        {
            _whereCond = whereCondition;
            return this;
        }

        protected string BuildWhereCondition(SQLiteCommand command)
        {
            // Without a condition the empty string is returned, so the built statement has no
            // filter.
            string whereCommand = "";
            if (_whereCond != null)
            {
                foreach (SQLiteParameter parameter in _whereCond.Parameters)
                {
                    command.Parameters.Add(parameter);
                }
                whereCommand = _whereCond.WhereText;
            }
            return whereCommand;
        }
    }
}
