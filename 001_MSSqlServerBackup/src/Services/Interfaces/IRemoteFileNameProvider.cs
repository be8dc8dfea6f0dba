/*
 * Derives the remote file name for a backup from its information data.
 */
using CoreStructure.MultiDatabaseBackup.Models;

namespace MSSqlServerBackup.Services.Interfaces;

public interface IRemoteFileNameProvider
{
    string GetRemoteFileName(BackupInformationData dumpFileData);
}
