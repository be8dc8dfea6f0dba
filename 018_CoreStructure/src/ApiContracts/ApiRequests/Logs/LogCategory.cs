/*
 * Names three log categories: Issue, Suggestion and Request.
 */
namespace CoreStructure.ApiContracts.ApiRequests.Logs
{
    public enum LogCategory
    {
        Issue,
        Suggestion,
        Request
    }
}
