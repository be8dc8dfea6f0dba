using System;
using System.Threading.Tasks;
using CoreStructure.MultiDatabaseBackup.Models;
using MSSqlServerBackup.Workflow.Services.Impl;

namespace MSSqlServerBackup.Services;

public interface ITempDirService
{
    /// <summary>
    /// Ensures temp directory existence and executes action provided in parameter.
    /// </summary>
    Task<BackupInformationData> ExecuteWithTempDirCheck(Func<string, bool, Task<BackupInformationData>> operation, string tempPath);
}
