/*
 * Synchronization settings; the two interval fields are in seconds and are mutable statics, read
 * when the chron servant is built.
 */
namespace Synchronization.Constants;

public static class SynchronizationConstants
{
    public const int SynchronizationVersion = 2;

    public static int TwoWayLocalSynchroIntervalSec = 5;
    public static int TwoWayBothSynchroIntervalSec = 30;
    public static int ActivelyRotChange = 50;
}
