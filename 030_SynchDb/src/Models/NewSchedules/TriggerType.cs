namespace SynchDb.Models.NewSchedules
{
    /// <summary>
    /// Type of a trigger.
    /// </summary>
    public enum TriggerType
    {
        /// <summary>
        /// Always full trigger.
        /// </summary>
        Full,

        /// <summary>
        /// Alternating trigger - can be full or incremental.
        /// </summary>
        Alternating,

        /// <summary>
        /// Incremental.
        /// </summary>
        Incremental,

        /// <summary>
        /// Using transaction log (journal).
        /// </summary>
        TransactionLog
    }
}
