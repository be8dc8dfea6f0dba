/*
 * Control commands for a task, numbered explicitly from 0 to 4.
 */
namespace CoreStructure
{
    public enum TaskControlAction
    {
        Cancel = 0,
        NetworkCancel = 1,
        Pause = 2,
        Resume = 3,
        Repeat = 4,
    }
}
