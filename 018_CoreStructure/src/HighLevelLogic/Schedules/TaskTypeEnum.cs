/*
 * Two task kinds: Database is 0 and File is 1, by declared order.
 */
namespace CoreStructure.HighLevelLogic.Schedules
{
    public enum TaskTypeEnum
    {
        Database,
        File
    }
}
