/*
 * Reply identifying a database backup task by database id, schedule id, name, server and schedule
 * tag.
 */
namespace ApiErp.Response
{
    public class DatabaseTaskResponse
    {
        public long DatabaseId { get;  set; }

        public long ScheduleId { get; set; }

        public string Name { get; set; }
        public string Server { get; set; }
        public string ScheduleTag { get; set; }
    }
}
