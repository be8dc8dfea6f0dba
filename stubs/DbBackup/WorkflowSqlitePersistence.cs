// Stand-in for the package WorkflowCore.Persistence.Sqlite, which no registry serves for this
// WorkflowCore line: a persistence provider of its own would outgrow its one caller
// (MSSqlServerBackup.Workflow.WorkflowHostInicialiser). UseSqlite keeps WorkflowCore's own
// in-memory persistence, so workflows run but are not kept in the SQLite file across restarts.
using WorkflowCore.Models;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class WorkflowSqlitePersistence
    {
        public static WorkflowOptions UseSqlite(this WorkflowOptions options, string connectionString, bool canCreateDatabase)
        {
            return options;
        }
    }
}
