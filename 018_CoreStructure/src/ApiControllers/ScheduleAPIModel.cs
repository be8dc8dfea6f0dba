/*
 * Wraps an optional schedule id. Validate accepts every value, null included, so nothing is
 * rejected here.
 */
namespace ApiControllers
{
    public class ScheduleAPIModel
    {
        public ScheduleAPIModel()
        {

        }
        public ScheduleAPIModel(long? scheduleId)
        {
            ScheduleId = scheduleId;
        }

        public long? ScheduleId { get; set; }

        public void Validate()
        {

        }
    }
}
