/*
 * Contract for classifying backup ids, one at a time by string or Guid, or by grouping a list into
 * database and file ids.
 */
using System;
using System.Collections.Generic;

namespace CoreStructure.ApiContracts.ApiResponses
{
    public interface IBackupIdConverter
    {
        BackupTypeInformation GetBackupTypeInformation(string id);
        BackupTypeInformation GetBackupTypeInformation(Guid id);
        GroupedBackupIds GetGroupedBackupIds(IList<string> ids);
    }
}
