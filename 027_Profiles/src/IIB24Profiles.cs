/*
 * Contract for the local profile store. It looks up credentials by GUI Sid, token or client token,
 * and adds, updates and removes them by login or user hash. It also keeps alternate login values,
 * remote API access, tokens and auto-login flags, along with app-lock PIN state and settings. Its
 * ProfContext is exposed together with a companion lock object and a save action.
 */
using CoreStructure.ApiContracts.ApiRequests.Settings;
using CoreStructure.ApiContracts.ApiResponses.Settings;
using Profiles.DTOs;
using Profiles.Models;
using System.Collections.Generic;

namespace Profiles.Interfaces
{
    public interface IIB24Profiles
    {
        IList<IAuthCredentials> GetProfiles(string guiSid);
        void SetAutoLoginService( string userLogin, string groupHash, bool autoLogin );
        IAuthCredentials[] GetDefaultUsers();
        /// <summary>
        /// alternativeLogin may be omitted, in which case it defaults to null.
        /// </summary>
        void AddOrUpdateCredentials(IAuthCredentials credentials, string profileHash, long userId, string userHash, long accountId, string userSid, string alternativeLogin = null);
        /// <summary>
        /// removeDir defaults to false when it is not given.
        /// </summary>
        void RemoveCredentialsByLogin(string login, string sid, bool removeDir = false );
        void SaveAlt(string login, string ssoUserHash, string alt, string oldAlt, long accountId);
        void RemoveCredentialsByUserHash(string userHash);
        string GetAlt(string credentialsLogin);
        string GetOldAlt(string login);
        void AddToken(string groupHash, string ssoUserHash, string token, string device);
        IAuthCredentials FindCredentials(string token);
        bool VerifyRemoteApiAccess(string login);
        void SetRemoteApiAccessForGroup(string groupHash, string ssoUserHash, bool remoteAccess);
        ProfContext ProfilesEntities { get; }
        object ProfilesEntitiesLock { get; }
        void DbLockedResistantSaveAction();
        void SaveClientToken(string clientToken, string accountHash, string SSOUserHash);
        /// <summary>
        /// Takes a UserIdentity alongside the token and returns only whether a match was found.
        /// </summary>
        bool FindClientToken(string clientToken, UserIdentity user);
        IAuthCredentials FindCredentialsByClientToken(string clientToken);
        void RemoveUserProfile(string token);
        UserProfileInfo GetProfileInfo(string clientToken);
        Settings GetSettings();
        void SetAutoUpdateOption(bool autoUpdate);
        string GetIsPinSetFlag(long userId);
        AppLockSettings GetAppLockSettings(long userId);
        void DecreaseRemainingAttempts(long userId);
        void ResetRemainingAttempts(long userId);
        string GetPin(long userId);
        void SetPin(long userId, string userHash, SetPinRequest setPinRequest);
    }
}
