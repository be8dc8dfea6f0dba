/*
 * Contract for the registry of authorized user facades: adding and authorizing users, and finding
 * one by profile hash or by single sign-on hash, account and alt. It also lists all users and logs
 * one out by token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AuthServices.UserFacadeInterfaces;
using Profiles.Interfaces;

namespace AuthServices.Services.Interfaces
{
    public interface IAuthorizedUsersService
    {
        void AddAuthorizedUser(IUserFacade userFacade);
        Task<IUserFacade?> GetAuthorizedUserAsync(string ssoUserHash, long accountId, string unencryptedAlt);
        IUserFacade? GetUserByProfileHash(string profileHash);
        Task AddAuthorizedUserAsync(IUserFacade userFacade, IAuthCredentials user);
        Task AuthorizeUser(IAuthCredentials credentials, IUserFacade userFacade);
        IList<IUserFacade> GetAuthorizedUsers();
        Task LogoutAuthorizedUserByToken(string token);
    }
}
