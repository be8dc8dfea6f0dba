namespace ApiErp.Response
{
    /// <summary>
    /// A predefined database schedule: the tag that task requests name it by, and what its triggers do.
    /// </summary>
    public class ScheduleResponse
    {
        public string ScheduleTag { get; set; }
        public string Name { get; set; }
        public string[] Descriptions { get; set; }
    }
}
