/*
 * Lists the databases on a server. The constructor starts with an empty list, so Databases is not
 * null unless it is reassigned.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
// ReSharper disable CollectionNeverUpdated.Global
// ReSharper disable AutoPropertyCanBeMadeGetOnly.Global //Used by serialization

namespace CoreStructure.MSSqlServerBackup
{
  public class ServerInformation
  {
    public List<DatabaseInfo> Databases { get; set; }

    public ServerInformation()
    {
      Databases = new List<DatabaseInfo>();
    }
  }

  public class DatabaseInfo
  {
    public string Name { get; set; }
    /// <summary>
    /// Serialized as JSON 'isLocked', even though the property is named HasBackupTask.
    /// </summary>
    [JsonProperty("isLocked")] public bool HasBackupTask { get; set; }
    public bool IsSystemDatabase { get; set; }
  }
}
