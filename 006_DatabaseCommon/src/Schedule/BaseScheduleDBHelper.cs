/*
 * Builds and runs SQLite commands for schedule tables whose columns are ID, Name, IsNamed, IsOwn
 * and ScheduleTable, the last holding the schedule serialized to bytes. A static map from an enum
 * to column names and types drives the insert, update, select and delete builders. Subclasses
 * supply Read and use the protected helpers. The public members work on the table named at
 * construction. Commands are prepared first, and their parameters are filled afterwards by the
 * matching Set or Perform method.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Collections.Generic;
using DbCommonTools;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using DbCommonTools.CommandBuilders;

namespace DatabaseCommon.Schedule
{
  public abstract class BaseScheduleDBHelper<T> : ProfileDBHelper, IScheduleDBHelper<T> where T : BaseScheduleData
  {
    #region ScheduleDBHelper
    /// <summary>
    /// Member order sets the column order in insert and update commands, because both loops walk
    /// Enum.GetValues.
    /// </summary>
    private enum BaseScheduleAttribute
    {
      ID,
      Name,
      IsNamed,
      IsOwn,
      ScheduleTable,
    };

    /// <summary>
    /// Being static in a generic class, each closed type T gets its own map, built by the static
    /// constructor with identical entries.
    /// </summary>
    private static IDictionary<BaseScheduleAttribute, TableAttributeData> attributes;
    static BaseScheduleDBHelper()
    {
      attributes = new Dictionary<BaseScheduleAttribute, TableAttributeData>();
      attributes.Add(BaseScheduleAttribute.ID, new TableAttributeData("ID", DbType.Int64));
      attributes.Add(BaseScheduleAttribute.Name, new TableAttributeData("Name", DbType.String));
      attributes.Add(BaseScheduleAttribute.IsNamed, new TableAttributeData("IsNamed", DbType.Boolean));
      attributes.Add(BaseScheduleAttribute.IsOwn, new TableAttributeData("IsOwn", DbType.Boolean));
      attributes.Add(BaseScheduleAttribute.ScheduleTable, new TableAttributeData("ScheduleTable", DbType.Binary));
    }

    #endregion //ScheduleDBHelper
    public abstract T Read(SQLiteDataReader reader);
    /// <summary>
    /// Used by the public delete and select-all members; the protected helpers take a table name of
    /// their own.
    /// </summary>
    private string _tableName = null;

    public BaseScheduleDBHelper(string tableName)
    {
      _tableName = tableName;
    }

    /// <summary>
    /// ID, Name and IsNamed are read by column name with direct casts, so a NULL or a value of
    /// another type throws InvalidCastException. IsOwn is not read back. The blob is then decoded
    /// into the same object.
    /// </summary>
    protected void FillBaseScheduleData(SQLiteDataReader reader, BaseScheduleData schedule)
    {
      schedule.ProfileId = (long)reader[attributes[BaseScheduleAttribute.ID].Name];
      schedule.Name = (String)reader[attributes[BaseScheduleAttribute.Name].Name];
      schedule.IsNamedProfile = (bool)reader[attributes[BaseScheduleAttribute.IsNamed].Name];
      byte[] scheduleBytes = (byte[])reader[attributes[BaseScheduleAttribute.ScheduleTable].Name];
      ScheduleToByteArrayConverter.FromArray(scheduleBytes, schedule);
    }

    protected InsertCommandBuilder CreateInsertBuilderForBaseSchedule(string tableName)
    {
      InsertCommandBuilder builder = new InsertCommandBuilder(tableName);

      // ID is left out, so the insert carries only the four other columns.
      foreach (BaseScheduleAttribute attId in Enum.GetValues(typeof(BaseScheduleAttribute)))
      {
        if (attId == BaseScheduleAttribute.ID) continue;
        TableAttributeData attribute = attributes[attId];
        builder.AddParameter(attribute.Name, attribute.DatabaseType);
      }

      return builder;
    }

    protected void PrepareSelectByName(SQLiteCommand command, string tableName)
    {
      PrepareSelectByOneAttribute(command, BaseScheduleAttribute.Name, tableName);
    }

    /// <summary>
    /// Every column but ID is set, and ID becomes the WHERE condition that picks the row to update.
    /// </summary>
    protected UpdateCommandBuilder PrepareBuilderForUpdateById(string tableName)
    {
      UpdateCommandBuilder builder = new UpdateCommandBuilder(tableName);

      foreach (BaseScheduleAttribute attId in Enum.GetValues(typeof(BaseScheduleAttribute)))
      {
        if (attId == BaseScheduleAttribute.ID) continue;
        TableAttributeData attribute = attributes[attId];
        builder.AddParameter(attribute.Name, attribute.DatabaseType);
      }

      var whereAttribute = attributes[BaseScheduleAttribute.ID];
      builder.AddWhereCondition(
        new WhereConditionBuilder("{0}", new WhereConditionComponent(whereAttribute.Name, whereAttribute.DatabaseType)));
      return builder;
    }

    /// <summary>
    /// Pass insertId as true only for a command that has an ID parameter; the insert builder above
    /// adds none.
    /// </summary>
    protected void SetCommonParametersForBaseSchedule(SQLiteCommand insertCommand, BaseScheduleData schedule, bool insertId)
    {
      if (insertId)
      {
        GetParameter(insertCommand, BaseScheduleAttribute.ID).Value = schedule.ProfileId;
      }
      GetParameter(insertCommand, BaseScheduleAttribute.IsNamed).Value = schedule.IsNamedProfile;
      // IsOwn is stored as the schedule holds it, unlike SetCommonParamrters, which derives it
      // from the named and default flags.
      GetParameter(insertCommand, BaseScheduleAttribute.IsOwn).Value = schedule.IsOwn;
      GetParameter(insertCommand, BaseScheduleAttribute.Name).Value = schedule.Name;
      GetParameter(insertCommand, BaseScheduleAttribute.ScheduleTable).Value = ScheduleToByteArrayConverter.ToArray(schedule);
    }

    private void PrepareSelectByOneAttribute(SQLiteCommand command, BaseScheduleAttribute attribute, string tableName)
    {
      SelectCommandBuilder builder = new SelectCommandBuilder(tableName);
      var attributeData = attributes[attribute];
      builder.AddWhereCondition(
        new WhereConditionBuilder("{0}", new WhereConditionComponent(attributeData.Name, attributeData.DatabaseType)));
      builder.BuildCommand(command);
    }

    /// <summary>
    /// Looks up the parameter by the mapped column name, so callers pass the enum rather than
    /// strings.
    /// </summary>
    private static SQLiteParameter GetParameter(SQLiteCommand command, BaseScheduleAttribute attribute)
    {
      return CommandBuilder.GetParameter(command, attributes[attribute].Name);
    }

    #region IScheduleDBHelper members
    /// <summary>
    /// Builds a delete filtered by ID on the constructor's table. PerformDeleteById then binds the
    /// ID on the same command and runs it.
    /// </summary>
    public void PrepareDeleteById(SQLiteCommand deleteCommand)
    {
      DeleteCommandBuilder builder = new DeleteCommandBuilder(_tableName);
      var idAttribute = attributes[BaseScheduleAttribute.ID];
      builder.AddWhereCondition(
        new WhereConditionBuilder("{0}", new WhereConditionComponent(idAttribute.Name, idAttribute.DatabaseType)));
      builder.BuildCommand(deleteCommand);
    }

    public int PerformDeleteById(SQLiteCommand deleteCommand, long id)
    {
      GetParameter(deleteCommand, BaseScheduleAttribute.ID).Value = id;
      // Returns the rows affected, 0 when no schedule has that ID.
      return deleteCommand.ExecuteNonQuery();
    }

    public void PrepareSelectAll(SQLiteCommand command)
    {
      CommonDBHelpers.PrepareSelectAll(command, _tableName);
    }
    #endregion
  }
}
