/*
 * Reports whether the application runs at startup.
 */
namespace CoreStructure.ApiContracts.ApiResponses
{
    public class RunOptionsResponse
    {
        public bool RunAsStartup { get; set; }
    }
}
