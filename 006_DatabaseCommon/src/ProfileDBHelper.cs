/*
 * Shared parameter handling for tables of profiled items. AddCommonParameters registers the Name,
 * IsNamed and IsOwn columns on an insert builder, and SetCommonParamrters later fills the matching
 * @-prefixed parameters from an item, so the builder call comes first. The class also deletes an
 * item by @ID and finds the smallest ID in a table.
 */
using System;
using System.Data;
using System.Data.SQLite;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using DbCommonTools.CommandBuilders;
using DbCommonTools;

namespace DatabaseCommon
{
    public class ProfileDBHelper
    {
        protected void SetCommonParamrters(SQLiteCommand insertItemCommand, IProfiledItem item)
        {
            insertItemCommand.Parameters["@Name"].Value = item.Name;
            insertItemCommand.Parameters["@IsNamed"].Value = item.IsNamedProfile;
            // IsOwn is true only for a named profile that is not the default: named and default
            // gives false, and unnamed always gives false.
            insertItemCommand.Parameters["@IsOwn"].Value = item.IsNamedProfile && !item.IsDefaultProfile;
        }

        protected void AddCommonParameters(InsertCommandBuilder insertCommandBuilder)
        {
            insertCommandBuilder.AddParameter("Name", DbType.String);
            insertCommandBuilder.AddParameter("IsNamed", DbType.Boolean);
            insertCommandBuilder.AddParameter("IsOwn", DbType.Boolean);
        }

        public int PerformDeleteProfiledItemById(SQLiteCommand deleteCommand, CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements.ProfiledItem item)
        {
            deleteCommand.Parameters["@ID"].Value = item.ProfileId;
            // Returns the number of rows the delete affected, 0 when no row has that ID.
            return deleteCommand.ExecuteNonQuery();
        }

        public long? PerformSelectDefaultId(SQLiteCommand command, string tableName)
        {
            // The table name is wrapped in backticks with any inner backtick doubled, so a`b
            // becomes `a``b`; MIN yields NULL for an empty table.
            command.CommandText = String.Format("SELECT MIN(`ID`) FROM `{0}`", tableName?.Replace("`", "``"));
            return CommonDBHelpers.ConvertDBValue<long?>(command.ExecuteScalar());
        }

    }
}
