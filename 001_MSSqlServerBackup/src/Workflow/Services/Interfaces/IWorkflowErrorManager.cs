/*
 * Handles an exception raised in a given WorkflowCore workflow instance and step.
 */
using WorkflowCore.Models;
using System;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface IWorkflowErrorManager
{
    void ManageError(WorkflowInstance workflow, WorkflowStep step, Exception exception);
}
