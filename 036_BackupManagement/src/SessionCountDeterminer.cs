namespace BackupManagement
{
    /// <summary>
    /// These values represent the session numbers allocated for different transfer types
    /// </summary>
    public class SessionCountDeterminer
    {
        /// <summary>
        /// Both counts default to 5 sessions when no value is given.
        /// </summary>
        public readonly int backupSessionCount;
        public readonly int twoWaySynchSessionsCount;

        public SessionCountDeterminer(int backupSessionCount = 5, int twoWaySynchSessionsCount = 5)
        {
            this.backupSessionCount = backupSessionCount;
            this.twoWaySynchSessionsCount = twoWaySynchSessionsCount;
        }
    }
}
