/*
 * Common shape of every backup task. Accept takes a BackupTaskVisitor, whose Visit overloads cover
 * each task kind.
 */
using CoreStructure.FunctionalSubsystems;
using GarraNia.Paths;

namespace BaseStructures
{
    public interface IBackupTask
    {
        string Name { get; }
        long Encrypted { get; set; }
        bool Compression { get; set; }
        bool Accept(BackupTaskVisitor visitor);
        long? RemoteId { get; set; }
    }

}
