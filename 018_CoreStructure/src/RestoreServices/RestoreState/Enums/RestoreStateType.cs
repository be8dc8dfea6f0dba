namespace CoreStructure.RestoreServices.RestoreState.Enums
{
    /// <summary>
    /// Lifecycle of a restore process.
    /// </summary>
    public enum RestoreStateType
    {
        Pending,
        Active,
        Completed
    }
}
