namespace CoreStructure.RestoreServices.RestoreState.Enums
{
    /// <summary>
    /// Final result of one restore step or check.
    /// </summary>
    public enum RestoreOutcome
    {
        Success,
        Warning,
        Error,
        Cancel
    }
}
