namespace Synchronization
{
    /// <summary>
    /// SynchronizationVersion is the value OnVersionChange compares against. Intervals are in
    /// seconds, and ActivelyRotChange is a percentage, so 50 means half.
    /// </summary>
    public static class SynchronizationConstants
    {
        /// <summary>
        /// increment this value if you add some new message_types to message_types.xml
        /// updating from this version to previous is prohibiteds
        /// </summary>
        public const int SynchronizationVersion = 2;

        public static string SmartTraceName = "galraRix.Synchronization.Trace";

        public static int TwoWayLocalSynchroIntervalSec = 5;
        public static int TwoWayBothSynchroIntervalSec = 30;

        /// <summary>
        /// percents
        /// </summary>
        public static int ActivelyRotChange = 50;
    }
}
