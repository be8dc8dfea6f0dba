/*
 * Database backup kinds, each tagged with a one-letter Description code.
 */
using System.ComponentModel;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
    public enum DBBackupType
    {
        [Description("d")] Differential,
        [Description("t")] TransactionLog,
        [Description("f")] Full
    }
}
