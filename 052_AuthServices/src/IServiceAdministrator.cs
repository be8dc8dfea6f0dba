/*
 * Contract for a service holding several authorized users as IUserFacade objects. It exposes the
 * profile store and login by credentials or by user name and password. It also covers authorizing
 * remembered users, logging out by token and finding a logged user by profile hash.
 */
using AuthServices.UserFacadeInterfaces;
using Communication.Exceptions;
using Profiles;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AuthServices
{
    public interface IServiceAdministrator
    {
        IList<IUserFacade> AuthorizedUsers { get; }
        IIB24Profiles Profiles { get; }

        Task<bool> IsAlreadyAuthorized(string unencryptedAlt, long accountId, string ssoUserHash, string clientToken);
        Task Authorize(string alt, long accountId, string ssoUserHash, string clientToken);
        IUserFacade ValidateClientToken(string clientToken);
        Task<IUserFacade> LogIn(IAuthCredentials credentials);
        /// <summary>
        /// The flag asks the implementation to check remote API access during login.
        /// </summary>
        Task<IUserFacade> LogIn(string userName, string password, bool verifyRemoteApiAccess);
        Task<IUserFacade> LogInAndAllowRemoteAccess(string userName, string password);

        Task AuthorizeRememberedUsers();
        Task Logout(string token);

        IUserFacade FindAlreadyLoggedUser(string profileHash);
    }


}
