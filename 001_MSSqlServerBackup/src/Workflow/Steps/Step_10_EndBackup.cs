/*
 * Final workflow step that only logs that the database backup finished for this process id and
 * moves on.
 */
using System.Threading.Tasks;
using NLog;
using WorkflowCore.Interface;
using WorkflowCore.Models;

namespace MSSqlServerBackup.Workflow.Steps;

public class Step_10_EndBackup : IStepBody
{
    private readonly ILogger _logger;

    public Step_10_EndBackup(ILogger logger)
    {
        _logger = logger;
    }

    public Task<ExecutionResult> RunAsync(IStepExecutionContext context)
    {
        ExecutionResult result;
        _logger.Info("{message} {processId}", "Database backup has finished", ProcessId);
        
        result = ExecutionResult.Next();
        
        return Task.FromResult(result);
    }

    /// <summary>
    /// Used only in the log message; a null value is logged as it is.
    /// </summary>
    public string ProcessId { get; set; }
}
