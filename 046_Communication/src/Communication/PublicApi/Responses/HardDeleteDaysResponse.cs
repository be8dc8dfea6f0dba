/*
 * Reply of settings/hard-delete-days, holding a single day count.
 */
namespace Communication.PublicApi.Responses
{
    public class HardDeleteDaysResponse
    {
        public int HardDeleteDays { get; set; }
    }
}
