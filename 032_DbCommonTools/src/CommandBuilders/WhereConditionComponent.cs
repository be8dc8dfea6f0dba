/*
 * Describes one piece of a where condition for WhereConditionBuilder: either literal text, or a
 * column compared with a typed placeholder.
 */
using System.Data;
using System.Data.SQLite;

namespace DbCommonTools.CommandBuilders
{
    public class WhereConditionComponent
    {
        /// <summary>
        /// Chooses which side of LIKE the column is on; Equal is the default.
        /// </summary>
        public enum ComparsionType
        {
            Equal,
            LikeBeforeValue,
            LikeAfterValue
        }

        public string Text { get; private set; }

        public WhereConditionComponent(string whereText)
        {
            Initialize();
            Text = whereText;
        }

        public SQLiteParameter Parameter { get; private set; }

        /// <summary>
        /// Appended to the placeholder name after an underscore, so one column can appear more than
        /// once in a command.
        /// </summary>
        public string ParameterSuffix { get; private set; }

        public ComparsionType Comparsion { get; private set; }

        public WhereConditionComponent(string attributeName, DbType type, ComparsionType comparsionType, string parameterSuffix)
        {
            Initialize();
            SQLiteParameter parameter = new SQLiteParameter(attributeName, type);
            Parameter = parameter;
            ParameterSuffix = parameterSuffix;
            Comparsion = comparsionType;
        }

        /// <summary>
        /// Shorthand for an equality test with no suffix.
        /// </summary>
        public WhereConditionComponent(string attributeName, DbType type)
            : this(attributeName, type, ComparsionType.Equal, null)
        {
        }

        /// <summary>
        /// Resets every member, so each constructor leaves its unused members null and the
        /// comparison at Equal.
        /// </summary>
        private void Initialize()
        {
            Parameter = null;
            Text = null;
            ParameterSuffix = null;
            Comparsion = ComparsionType.Equal;
        }
    }
}
