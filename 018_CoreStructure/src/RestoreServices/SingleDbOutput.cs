/*
 * Counts successful, failed and cancelled restores for one database, alongside its overall
 * outcome.
 */
using CoreStructure.RestoreServices.RestoreState.Enums;

namespace CoreStructure.RestoreServices
{
    public class SingleDbOutput
    {
        public int SuccessfulRestored { get; set; } = 0;
        public int EndWithError { get; set; } = 0;
        public int Cancelled { get; set; } = 0;
        public RestoreOutcome Outcome { get; set; }
    }
}
