/*
 * Maps rows of the Schedules table to DBBackupScheduleData objects for a generic schedule helper.
 * The base class reads the shared schedule columns, and this class adds the MinInterval column. A
 * static dictionary, filled once in the static constructor, maps each extra attribute to its
 * column name and database type.
 */
namespace MSSqlServerBackup.BackupConfiguration.DBHelpers
{
    using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
    using DatabaseCommon.Schedule;
    using DbCommonTools;
    using DbCommonTools.CommandBuilders;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;

    internal class DBBackupScheduleDBHelper : BaseScheduleDBHelper<DBBackupScheduleData>
    {
        private enum DBBackupScheduleAttribute
        {
            MinInterval
        }

        /// <summary>
        /// Lookups index this dictionary directly, so any DBBackupScheduleAttribute member without
        /// an entry here throws KeyNotFoundException when it is read.
        /// </summary>
        private static IDictionary<DBBackupScheduleAttribute, TableAttributeData> attributes;
        public const string TableName = "Schedules";

        public DBBackupScheduleDBHelper() : base(TableName)
        { }

        static DBBackupScheduleDBHelper()
        {
            attributes = new Dictionary<DBBackupScheduleAttribute, TableAttributeData>();
            attributes.Add(DBBackupScheduleAttribute.MinInterval, new TableAttributeData("MinInterval", System.Data.DbType.Int64));
        }

        public override DBBackupScheduleData Read(SQLiteDataReader reader)
        {
            DBBackupScheduleData result = new DBBackupScheduleData(-1);

            this.FillBaseScheduleData(reader, result);

            // The column value is cast straight to long, so a NULL (DBNull) stored in MinInterval
            // makes this cast throw InvalidCastException.
            result.MinimumIntervalBetweenBackups = DBBackupScheduleData.Int64ToInterval((long)reader[attributes[DBBackupScheduleAttribute.MinInterval].Name]);

            return result;
        }

        private void DoActionOnAllAttributes(Action<TableAttributeData> action)
        {
            // Walks every member of the enum and looks each one up in the attributes dictionary.
            foreach (var attributeName in Enum.GetValues(typeof(DBBackupScheduleAttribute)))
            {
                TableAttributeData attribute = attributes[(DBBackupScheduleAttribute)attributeName];
                action(attribute);
            }
        }

        private SQLiteParameter GetParameter(SQLiteCommand command, DBBackupScheduleAttribute attribute)
        {
            // Finds the command parameter by the column name registered for the attribute.
            return CommandBuilder.GetParameter(command, attributes[attribute].Name);
        }
    }
}
