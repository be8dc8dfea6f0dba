/*
 * Bundles a multi-database task's read model with its major state and a login, all fixed at
 * construction.
 */
using MSSqlServerBackup.Workflow.State;
using CoreStructure.MultiBackupTask.State.Model;

public class MultiDbTaskInformation {
    public readonly IMultiDbTaskReadModel Task;
    public readonly MajorState State;
    public readonly string Login;

    public MultiDbTaskInformation(IMultiDbTaskReadModel task, MajorState state, string login) {
        Task = task;
        State = state;
        Login = login;
    }
}
