using Microsoft.Win32.SafeHandles;

namespace CoreStructure.WindowsServices
{
    /// <summary>
    /// Keeps the service's and the logged user's Windows tokens for impersonation.
    /// </summary>
    public interface IWindowsTokensService
    {
        void SetSystemToken();
        SafeAccessTokenHandle GetSystemToken();
        void ClearSystemToken();
        void SetUserWindowsSessionToken();
        SafeAccessTokenHandle GetUserWindowsSessionToken();
        void ClearUserWindowsSessionToken();
    }
}
