/*
 * Carries a support message with its category, chosen log paths, email and a flag for including
 * agent logs.
 */
using System.Collections.Generic;

namespace CoreStructure.ApiContracts.ApiRequests.Logs
{
    public class SupportMessageRequest
	{
        public string Message { get; set; }
        public LogCategory Category { get; set; }
        public List<string> LogPaths { get; set; }
        public string Email { get; set; }
        public bool SendAgentLogs { get; set; }
    }
}
