/*
 * Declares a handle that reports authentication state and a user SID, and exposes start, process
 * and end steps.
 */
namespace galraRix.Api.Remoting
{
    interface IApiAuthenticationHandle
    {
        bool IsAuthenticated { get; }
        string UserSid { get; }
        void StartAuthentication(int processId);
        void ProcessAuthentication(int handleId);
        void EndAuthentication();
    }
}
