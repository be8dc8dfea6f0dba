/*
 * Exposes the workflow database path and the temporary directory as read-only strings.
 */
namespace MSSqlServerBackup.Workflow.Services.Interfaces;


public interface IWorkflowConfiguration
{
    string WorkflowDatabasePath { get; }
    // Temporary directory
    string TempDirectory { get; }
}
