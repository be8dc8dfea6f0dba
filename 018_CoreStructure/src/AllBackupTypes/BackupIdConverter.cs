/*
 * Classifies backup ids by asking the synchronization database for each id's type. The string
 * overload parses the id and delegates to the Guid overload. GetGroupedBackupIds sorts a list into
 * database and file id lists and drops any id whose type is Unknown or any other value. The result
 * of Guid.TryParse is ignored, so a string that fails to parse is looked up as Guid.Empty.
 */
using System;
using System.Collections.Generic;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;

namespace CoreStructure.AllBackupTypes
{
    public class BackupIdConverter : IBackupIdConverter
    {
        private readonly ISynchronizationDatabase _synchronizationDatabase;

        public BackupIdConverter(ISynchronizationDatabase synchronizationDatabase)
        {
            _synchronizationDatabase = synchronizationDatabase;
        }

        public BackupTypeInformation GetBackupTypeInformation(string id)
        {
            Guid.TryParse(id, out var uniqId);

            return GetBackupTypeInformation(uniqId);
        }

        public BackupTypeInformation GetBackupTypeInformation(Guid id)
        {
            // Every branch builds a new BackupTypeInformation, so any type other than Database or
            // File, including Unknown, comes back as an Unknown result.
            var backupType = _synchronizationDatabase.GetBackupType(id);
            switch (backupType)
            {
                case BackupTypeEnum.Database:
                    return new BackupTypeInformation(BackupTypeEnum.Database);
                case BackupTypeEnum.File:
                    return new BackupTypeInformation(BackupTypeEnum.File);
                case BackupTypeEnum.Unknown:
                default:
                    return new BackupTypeInformation(BackupTypeEnum.Unknown);
            }
        }

        public GroupedBackupIds GetGroupedBackupIds(IList<string> ids)
        {
            var databaseIds = new List<Guid>();
            var fileIds = new List<Guid>();
            foreach (var idAsString in ids)
            {
                Guid.TryParse(idAsString, out var idUniqId);
                var backupType = _synchronizationDatabase.GetBackupType(idUniqId);
                switch (backupType)
                {
                    case BackupTypeEnum.Database:
                        // Guid.Parse reads the string a second time, and only after the type is
                        // Database or File. For example, three ids typed Database, File and
                        // Unknown give one database id and one file id.
                        databaseIds.Add(Guid.Parse(idAsString));
                        break;
                    case BackupTypeEnum.File:
                        fileIds.Add(Guid.Parse(idAsString));
                        break;
                    case BackupTypeEnum.Unknown:
                    default:
                        break;
                }
            }

            return new GroupedBackupIds(databaseIds, fileIds);
        }
    }
}
