/*
 * Declares asynchronous verification of one backup's files for one synchronization root.
 */
using BaseStructures;
using System;
using System.Threading.Tasks;

namespace Synchronization.Interfaces.Validators;

public interface IBackupVerificationService
{
    Task VerifyBackupFiles(Guid backupId, ISynchronizationRoot synchronizationRoot);
}
