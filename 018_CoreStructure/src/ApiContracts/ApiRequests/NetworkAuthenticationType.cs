/*
 * Chooses between no network authentication and authentication with credentials.
 */
namespace CoreStructure.ApiContracts.ApiRequests
{
    public enum NetworkAuthenticationType
    {
        None,
        Credentials
    }
}
