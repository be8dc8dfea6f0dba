/*
 * Contract for authorizing a user through a given user facade, either with credentials or with
 * single sign-on data. The single sign-on path takes alt, hash, client token, account, user SID
 * and device. The contract also covers logout by token and checking an alt against a user hash.
 */
using System.Threading.Tasks;
using AuthServices.UserFacadeInterfaces;
using Helpers;
using Profiles.Interfaces;

namespace AuthServices.Services.Interfaces
{
    public interface IAuthorizationService
    {
        Task<ILoggedUserContext> Authorize(IAuthCredentials credentials, IUserFacade userFacade);
        Task Logout(string token, IUserFacade userFacade);
        Task<bool> VerifyAlt(string unencryptedAlt, string userHash, IUserFacade userFacade);
        Task<ILoggedUserContext> Authorize(string unencryptedAlt, string ssoUserHash, string clientToken, long accountId, IUserFacade userFacade, string userSid, string deviceId);
    }
}
