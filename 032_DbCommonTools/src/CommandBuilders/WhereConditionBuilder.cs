/*
 * Turns a format string and a list of components into a where clause and the parameters it needs.
 * Component i supplies the text for {i} in the format: either literal text as given, or a
 * comparison between a back-quoted column and its '@' placeholder. The placeholders are collected
 * in Parameters without values. Command builders copy them onto the command, after which the
 * caller sets the values through CommandBuilder.GetParameter.
 */
using System.Collections.Generic;
using System.Data.SQLite;

namespace DbCommonTools.CommandBuilders
{
    public class WhereConditionBuilder
    {
        public List<SQLiteParameter> Parameters
        {
            get { return _whereParameters; }
        }

        public string WhereText
        {
            get { return _whereText; }
        }

        private List<SQLiteParameter> _whereParameters = new List<SQLiteParameter>();

        private string _whereText = null;

        public WhereConditionBuilder(string format, params WhereConditionComponent[] parameters)
        {
            if (format == null)
            {
                throw new System.ArgumentException("Format cannot be null");
            }
            // One slot per component, in argument order, matching {0}, {1} and so on in the
            // format.
            string[] queryParts = new string[parameters.Length];
            int i = 0;
            foreach (var parameter in parameters)
            {
                // Literal text wins over a parameter. A component with neither, such as one built
                // from a null string, throws ArgumentException.
                if (parameter.Text != null)
                {
                    queryParts[i] = parameter.Text;
                }
                else if (parameter.Parameter != null)
                {
                    SQLiteParameter param = parameter.Parameter;
                    string paramName = CommandBuilder.GetParameterName(param.ParameterName, parameter.ParameterSuffix);

                    string query = "`{0}`={1}";
                    // For column "Name" and placeholder "@Name", Equal gives `Name`=@Name,
                    // LikeBeforeValue gives `Name` LIKE @Name, and LikeAfterValue gives @Name LIKE
                    // `Name`.
                    switch (parameter.Comparsion)
                    {
                        case WhereConditionComponent.ComparsionType.Equal:
                            query = "`{0}`={1}";
                            break;
                        case WhereConditionComponent.ComparsionType.LikeAfterValue:
                            query = "{1} LIKE `{0}`";
                            break;
                        case WhereConditionComponent.ComparsionType.LikeBeforeValue:
                            query = "`{0}` LIKE {1}";
                            break;
                    }
                    string part = string.Format(query, param.ParameterName, paramName);

                    queryParts[i] = part;
                    // Stores a new parameter under the suffixed placeholder name, carrying only
                    // the DbType.
                    _whereParameters.Add(new SQLiteParameter(paramName, param.DbType));
                }
                else
                {
                    throw new System.ArgumentException("Wrong parameter");
                }
                ++i;
            }
            // Format "{0} AND {1}" with equality components on ID and Name yields "WHERE `ID`=@ID
            // AND `Name`=@Name". A format that already starts with WHERE, in any letter case, is
            // not prefixed again.
            string whereQuery = string.Format(format, queryParts).Trim();

            if (!whereQuery.StartsWith("WHERE", System.StringComparison.CurrentCultureIgnoreCase))
            {
                whereQuery = "WHERE " + whereQuery;
            }
            _whereText = whereQuery;
        }
    }
}
