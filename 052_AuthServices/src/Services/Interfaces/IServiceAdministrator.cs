/*
 * Contract for the entry point that logs users in and out and hands out their user facades. Login
 * works by credentials, by user name and password with an optional remote API access check, or
 * through single sign-on authorization with a client token. It also re-authorizes remembered users
 * and exposes the profiles store.
 */
using System.Threading.Tasks;
using AuthServices.UserFacadeInterfaces;
using CoreStructure.FileDownloader;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.PostgreSQLBackup;
using CoreStructure.RestoreServices;
using Profiles.Interfaces;

namespace AuthServices.Services.Interfaces
{
    public interface IServiceAdministrator
    {
        IIB24Profiles Profiles { get; }

        Task StartAuthorization(string unencryptedAlt, long accountId, string ssoUserHash, string clientToken, string systemUserId);
        /// <summary>
        /// The nullable result allows for no facade matching the token.
        /// </summary>
        IUserFacade? GetUserFacadeForGivenToken(string clientToken);
        Task<IUserFacade> LogIn(IAuthCredentials credentials);
        Task<IUserFacade> LogIn(string userName, string password, bool verifyRemoteApiAccess);
        Task<IUserFacade> LogInAndAllowRemoteAccess(string userName, string password);
        Task AuthorizeRememberedUsers();
        Task Logout(string token);
        /// <summary>
        /// Nullable, as no logged user may match the profile hash.
        /// </summary>
        IUserFacade? FindAlreadyLoggedUser(string profileHash);
    }
}
