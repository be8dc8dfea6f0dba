namespace MSSqlServerBackup.Workflow.Services.Impl;

/// <summary>
/// Hands an object to an action and returns the same object, so that a runner is registered in the
/// expression that creates it.
/// </summary>
public static class TransModifyExtension
{
    public static T TransModify<T>(this T item, System.Action<T> action)
    {
        action(item);
        return item;
    }
}
