namespace CoreStructure.HighLevelLogic
{
    /// <summary>
    /// Value given by task checker to indicate whether the task is OK, should be removed or is currently
    /// disabled (but the is still on the UI, just greyed out).
    /// </summary>
    public enum CheckTaskResult
    {
        /// <summary>
        /// Ommit is spelled this way in the member name and is kept as it stands.
        /// </summary>
        Run,
        Remove,
        Ommit
    }
}
