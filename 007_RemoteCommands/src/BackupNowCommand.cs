/*
 * Plain data holder with two settable lists of long task ids, both null until assigned.
 */
using System.Collections.Generic;


namespace RemoteCommands
{
    public class BackupNowCommand
    {
        public List<long> FileTasksIds { get; set; }
        public List<long> DatabaseTasksIds { get; set; }
    }
}
