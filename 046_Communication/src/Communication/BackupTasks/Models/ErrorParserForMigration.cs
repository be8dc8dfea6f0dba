/*
 * Shapes used to read a migration error, with a type, a specific type, and lists of unauthorized
 * or missing database and task ids.
 */
using System;
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  public class ErrorParserForMigration
  {
    public ErrorForMigration? Error { get; set; }
  }

  public class ErrorForMigration
  {
    public string? Type { get; set; }
    public string? SpecificType { get; set; }
    public ErrorParamsForMigration? Params { get; set; }
  }

  public class ErrorParamsForMigration
  {
    /// <summary>
    /// Each list stays null unless present in the parsed data, so callers must check for null.
    /// </summary>
    public List<long> UnauthorizedDatabaseIds { get; set; } = null;
    public List<long> NotFoundDatabaseIds { get; set; } = null;
    public List<long> UnauthorizedTaskIds { get; set; } = null;
    public List<long> NotFoundTaskIds { get; set; } = null;
  }
}
