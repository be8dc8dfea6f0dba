/*
 * Carries whether the application should run at startup.
 */
namespace CoreStructure.ApiContracts.ApiRequests
{
    public class RunOptionsRequest
    {
        public bool RunAsStartup { get; set; }
    }
}
