/*
 * Runs the DbCommonTools command builders against an in-memory SQLite database. Names builds a
 * command from a builder, lets the caller fill parameter values, then reads the first column of
 * every row as a string. The first test inserts two rows, renames one through an update with a
 * where condition, and selects with and without a LIKE condition; the second checks the insert
 * builder's argument errors.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using DbCommonTools.CommandBuilders;
using Xunit;

namespace Tests.Db
{
    // The older local-database helpers (SQL Server task storage of 001) build their SQL through these.
    public class CommandBuildersTests
    {
        /// <summary>
        /// setValues runs after BuildCommand because the parameters exist only once the builder has
        /// added them to the command.
        /// </summary>
        private static List<string> Names(SQLiteConnection connection, CommandBuilder builder, Action<SQLiteCommand> setValues = null)
        {
            using (var command = connection.CreateCommand())
            {
                builder.BuildCommand(command);
                setValues?.Invoke(command);
                var names = new List<string>();
                using (var reader = command.ExecuteReader())
                    while (reader.Read()) names.Add(reader.GetString(0));
                return names;
            }
        }

        [Fact]
        public void RowsAreInsertedUpdatedAndSelectedAndDeletedBackupTasksStayHidden()
        {
            // An in-memory database lives only as long as this open connection, so every step uses
            // this one connection.
            using (var connection = new SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
                using (var create = connection.CreateCommand())
                {
                    create.CommandText = "CREATE TABLE BackupTasks (ID INTEGER PRIMARY KEY, DatabaseName TEXT, IsDeleted INTEGER)";
                    create.ExecuteNonQuery();
                }
                long Insert(string name, int deleted)
                {
                    using (var command = connection.CreateCommand())
                    {
                        new InsertCommandBuilder("BackupTasks").AddParameter("DatabaseName", DbType.String).AddParameter("IsDeleted", DbType.Int32).BuildCommand(command);
                        CommandBuilder.GetParameter(command, "DatabaseName").Value = name;
                        CommandBuilder.GetParameter(command, "IsDeleted").Value = deleted;
                        // ExecuteScalar's result is cast to long, so the insert builder's SQL is
                        // expected to return the new row's ID.
                        return (long)command.ExecuteScalar();
                    }
                }
                var salesId = Insert("Sales", 0);
                // This row is marked deleted; the select below adds no IsDeleted filter of its
                // own, yet it never comes back, so the select builder is expected to hide it.
                Insert("Old", 1);

                using (var command = connection.CreateCommand())
                {
                    var update = new UpdateCommandBuilder("BackupTasks");
                    update.AddParameter("DatabaseName", DbType.String);
                    // The format's {0} is replaced by the single component, which is tagged
                    // "where"; GetParameter below must be passed the same tag to find its ID
                    // parameter.
                    update.AddWhereCondition(new WhereConditionBuilder("{0}", new WhereConditionComponent("ID", DbType.Int64, WhereConditionComponent.ComparsionType.Equal, "where")));
                    update.BuildCommand(command);
                    CommandBuilder.GetParameter(command, "DatabaseName").Value = "Sales2";
                    CommandBuilder.GetParameter(command, "ID", "where").Value = salesId;
                    // Exactly one row, the Sales row, is expected to change.
                    Assert.Equal(1, command.ExecuteNonQuery());
                }

                var select = new SelectCommandBuilder("BackupTasks") { SelectedAttributes = "DatabaseName" };
                Assert.Equal(new[] { "Sales2" }, Names(connection, select));
                // Adding the condition changes this builder, so the next Names calls build the
                // filtered query: Sal% matches Sales2, and Old finds nothing because that row is
                // deleted.
                select.AddWhereCondition(new WhereConditionBuilder("{0}", new WhereConditionComponent("DatabaseName", DbType.String, WhereConditionComponent.ComparsionType.LikeBeforeValue, null)));
                Assert.Equal(new[] { "Sales2" }, Names(connection, select, c => CommandBuilder.GetParameter(c, "DatabaseName").Value = "Sal%"));
                Assert.Empty(Names(connection, select, c => CommandBuilder.GetParameter(c, "DatabaseName").Value = "Old"));
            }
        }

        [Fact]
        public void AnInsertWithoutColumnsOrAColumnAddedTwiceWithAnotherTypeIsRefused()
        {
            using (var command = new SQLiteCommand())
            {
                // An insert with no columns throws at BuildCommand.
                Assert.Throws<ArgumentException>(() => new InsertCommandBuilder("T").BuildCommand(command));
                var builder = new InsertCommandBuilder("T").AddParameter("A", DbType.String);
                // Adding a column again with the same type, even in other letter case, is
                // accepted; only giving an existing name a different type throws.
                builder.AddParameter("a", DbType.String);
                Assert.Throws<ArgumentException>(() => builder.AddParameter("A", DbType.Int32));
            }
        }
    }
}
