// Stand-in for the package WorkflowCore.Persistence.Sqlite, which no registry serves for this
// WorkflowCore line: a persistence provider of its own would outgrow its one caller
// (MSSqlServerBackup.Workflow.WorkflowHostInicialiser). UseSqlite keeps WorkflowCore's own
// in-memory persistence, so workflows run but are not kept in the SQLite file across restarts;
// the purger it registers, as the SQLite store registers one, removes ended workflows from that memory.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using WorkflowCore.Interface;
using WorkflowCore.Models;
using WorkflowCore.Services;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class WorkflowSqlitePersistence
    {
        public static WorkflowOptions UseSqlite(this WorkflowOptions options, string connectionString, bool canCreateDatabase)
        {
            options.Services.AddTransient<IWorkflowPurger>(provider =>
                new MemoryWorkflowPurger((MemoryPersistenceProvider)provider.GetService<ISingletonMemoryProvider>()));
            return options;
        }

        /// <summary>Removes the workflows of a status that ended before a time.</summary>
        private sealed class MemoryWorkflowPurger : IWorkflowPurger
        {
            private static readonly FieldInfo InstancesField =
                typeof(MemoryPersistenceProvider).GetField("_instances", BindingFlags.NonPublic | BindingFlags.Instance);

            private readonly MemoryPersistenceProvider _store;

            public MemoryWorkflowPurger(MemoryPersistenceProvider store) => _store = store;

            public Task PurgeWorkflows(WorkflowStatus status, DateTime olderThan, CancellationToken cancellationToken = default)
            {
                var instances = (List<WorkflowInstance>)InstancesField.GetValue(_store);
                var before = olderThan.ToUniversalTime();
                lock (instances)
                    instances.RemoveAll(instance => instance.Status == status && instance.CompleteTime < before);
                return Task.CompletedTask;
            }
        }
    }
}
