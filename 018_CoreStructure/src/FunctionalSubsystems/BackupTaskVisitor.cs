/*
 * Visitor over three backup task kinds; each Visit returns a bool, the same type that Accept
 * returns.
 */
using BaseStructures;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;

namespace CoreStructure.FunctionalSubsystems
{
    public interface BackupTaskVisitor
    {
        bool Visit(IDatabaseBackupTask task);
        bool Visit(ISynchronizationRoot task);
        bool Visit(IDatabaseServerTask task);
    }
}
