/*
 * Builds a SELECT over one table with a configurable column list and the optional where condition;
 * it takes no column parameters of its own.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace DbCommonTools.CommandBuilders
{
    public class SelectCommandBuilder : CommandBuilderWithWhereCondition
    {
        private readonly string _tableName;
        private string _selectedAttributes;

        /// <summary>
        /// Raw text placed after SELECT, such as "`ID`, `Name`". It defaults to "*" and rejects
        /// null.
        /// </summary>
        public string SelectedAttributes
        {
            get { return _selectedAttributes; }
            set { _selectedAttributes = value ?? throw new ArgumentNullException("Selected Attributes"); }
        }

        public SelectCommandBuilder(string tableName)
        {
            _tableName = tableName ?? throw new ArgumentNullException("tableName");
            SelectedAttributes = "*";
        }

        public override void BuildCommand(SQLiteCommand command)
        {
            string whereQuery = BuildWhereCondition(command);
            // BackupTasks rows flagged IsDeleted = 1 are always hidden from selects, so the
            // soft-delete filter is applied in a subquery before the where condition.
            var source = _tableName == "BackupTasks" ? "(SELECT * FROM `BackupTasks` WHERE ( `IsDeleted` != 1 )) AS `BackupTasks`" : $"`{_tableName}`";
            // The where text follows the source, so for BackupTasks it filters the aliased
            // subquery rather than the base table.
            var query = $"SELECT {SelectedAttributes} FROM {source} {whereQuery}";
            command.CommandText = query;
        }

        /// <summary>
        /// Selects carry parameters only through the where condition, so this always throws
        /// NotSupportedException.
        /// </summary>
        public override CommandBuilder AddParameter(string name, DbType type)
        {
            throw new NotSupportedException("Operation not supported");
        }
    }
}
