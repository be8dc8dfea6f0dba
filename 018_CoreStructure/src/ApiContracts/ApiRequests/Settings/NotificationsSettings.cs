/*
 * Four flags that choose which task outcomes send a notification: success, warning, error and not
 * started.
 */
namespace CoreStructure.ApiContracts.ApiRequests.Settings
{
    public class NotificationsSettings
    {
        public bool OnSuccess { get; set; }
        public bool OnWarning { get; set; }
        public bool OnError { get; set; }
        public bool OnNotStarted { get; set; }
    }
}
