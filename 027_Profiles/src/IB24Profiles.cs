/*
 * Stores and retrieves saved login profiles in an Entity Framework context: users, their account
 * groups, the Windows SIDs that remembered them, device tokens, client tokens, PIN state and app
 * settings. Most public methods take the shared lock object, read or change the context, and then
 * save, either directly or through DbLockedResistantSaveAction, which retries on one specific
 * file-open error. Each user's secret is kept in one of three forms. UserCredentialsVisitor writes
 * that form, and MapUserModelToCredentialObj reads it back into the matching credentials type for
 * a given group. Device tokens are stored encrypted with a certificate and matched by decrypting
 * rows, while client tokens are stored as SHA-256 hashes and matched by hash.
 */
using CoreStructure.ApiContracts.ApiRequests.Settings;
using CoreStructure.ApiContracts.ApiResponses.Settings;
using Helpers;
using Helpers.Logging;
using Microsoft.EntityFrameworkCore;
using Profiles.DTOs;
using Profiles.Helpers;
using Profiles.Interfaces;
using Profiles.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
// ReSharper disable ReturnTypeCanBeEnumerable.Local

namespace Profiles
{
  public class IB24Profiles : IIB24Profiles
  {
    /// <summary>
    /// To queue modification you must lock on ProfilesEntitiesLock token.
    /// </summary>
    public ProfContext ProfilesEntities => m_context;

    /// <summary>
    /// Exposed so code outside this class can serialize its own context changes with the ones made
    /// here. Monitor locks are reentrant, so methods that already hold it can still call
    /// DbLockedResistantSaveAction or GetSavedAutoAuthCredentials, which lock again.
    /// </summary>
    public object ProfilesEntitiesLock => m_lockToken;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    readonly ProfContext m_context;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    readonly object m_lockToken;
    /// <summary>
    /// Markers appended to a value from GenerateSalt(userId, userHash) and then encrypted with
    /// Encrypt to form UserPins.IsPinSet, so the stored flag is never the bare text.
    /// </summary>
    public const string PinNotSet = "false";
    const string PinSet = "true";
    /// <summary>
    /// Value ResetRemainingAttempts restores; DecreaseRemainingAttempts counts down from it.
    /// </summary>
    public const int MaxPinAttempts = 3;
    /// <summary>
    /// Treated by GetDefaultUsers as "no usable user SID", which triggers the fallbacks there.
    /// </summary>
    const string k_systemSid = "S-1-5-18";

    readonly RestApiCertificate m_certHolder;

    /// <summary>
    /// The lock object is created per instance, so only callers sharing this instance, or using
    /// ProfilesEntitiesLock, are serialized against each other.
    /// </summary>
    public IB24Profiles(ProfContext context)
    {
      m_lockToken = new object();
      m_context = context;
      m_certHolder = new RestApiCertificate();
    }

    /// <summary>
    /// Inverse of UserCredentialsVisitor: the int PasswordType decides how Users.Password is read.
    /// Plain is decrypted to chars, SSO is parsed by SSOSavedCredentials.Create, and Dummy carries
    /// no secret. Any other stored value throws NotSupportedException, so a row with an unknown
    /// type breaks every lookup that maps it.
    /// </summary>
    private IAuthCredentials MapUserModelToCredentialObj(Users user, string userSid, Groups group)
    {
      if (user.PasswordType == (int)PasswordType.Plain)
      {
        return new PlainAuthCredentials(user.Login, userSid, Decrypt(user.Password), group.Hash, group.AccountId);
      }
      else if (user.PasswordType == (int)PasswordType.SSO)
      {
        var savedCredentials = SSOSavedCredentials.Create(user.Password);
        return new AutoAuthCredentials(user.Login, userSid, savedCredentials.SSOHash, savedCredentials.Alt, savedCredentials.OldAlt, group.Hash, group.AccountId);
      }
      else if (user.PasswordType == (int)PasswordType.Dummy)
      {
        return new AuthCredentials(user.Login, userSid, group.Hash, group.AccountId);
      }
      else
      {
        throw new NotSupportedException($"Not supported password type {user.PasswordType} in credentials.");
      }
    }

    //http://msdn.microsoft.com/en-us/library/system.security.cryptography.tripledescryptoserviceprovider.aspx
    static readonly TripleDESCryptoServiceProvider k_cryptoServiceProvider = new TripleDESCryptoServiceProvider
    {
      Key = Resource.CredentialsEncryptionKey,
      IV = Resource.CredentialsEncryptionIV
    };

    /// <summary>
    /// UTF-8 bytes go through TripleDES with the static key and IV and are returned as Base64.
    /// Because the IV is fixed, equal inputs give equal outputs. Example: "abc" is 3 bytes, padded
    /// to one 8-byte block, giving 12 Base64 characters.
    /// </summary>
    public static string Encrypt(char[] textToEncrypt)
    {
      byte[] encrypted;
      using (var encryptor = k_cryptoServiceProvider.CreateEncryptor())
      {
        byte[] plainBytes = Encoding.UTF8.GetBytes(textToEncrypt);

        encrypted = CryptoStuff(plainBytes, encryptor);
      }

      return Convert.ToBase64String(encrypted);
    }

    /// <summary>
    /// Reverses Encrypt. Input that is not Base64 throws FormatException before any decryption, and
    /// a wrong key or damaged data surfaces as a CryptographicException from the padding check.
    /// </summary>
    public static char[] Decrypt(string encryptedText)
    {
      byte[] decryptedBytes;
      using (var decryptor = k_cryptoServiceProvider.CreateDecryptor())
      {
        byte[] toDecryptBytes = Convert.FromBase64String(encryptedText);
        decryptedBytes = CryptoStuff(toDecryptBytes, decryptor);
      }

      return Encoding.UTF8.GetChars(decryptedBytes);
    }

    /// <summary>
    /// The inner using must end before ToArray: disposing the CryptoStream writes the final padded
    /// block. The underlying MemoryStream is closed by that dispose, but ToArray still works on a
    /// closed MemoryStream.
    /// </summary>
    private static byte[] CryptoStuff(byte[] bytes, ICryptoTransform cryptoTransform)
    {
      using (MemoryStream ms = new MemoryStream())
      {
        using (Stream cs = new CryptoStream(ms, cryptoTransform, CryptoStreamMode.Write))
        {
          cs.Write(bytes, 0, bytes.Length);
        }
        return ms.ToArray();
      }
    }

    /// <summary>
    /// Yields one credentials object per pair of a remembered-user row for this SID and one of that
    /// user's groups. Users without groups add nothing, and a user remembered twice under the same
    /// SID appears twice.
    /// </summary>
    public IList<IAuthCredentials> GetProfiles(string guiSid)
    {
      lock (ProfilesEntitiesLock)
      {
        var groups = ProfilesEntities.RememberedUsers.Where(x => x.Sid == guiSid).Include(x => x.User).ThenInclude(x => x.Groups);

        var result = new List<IAuthCredentials>();
        foreach (var rememberedUser in groups)
        {
          if (rememberedUser.User.Groups.Any())
            result.AddRange(rememberedUser.User.Groups.Select(group => MapUserModelToCredentialObj(rememberedUser.User, guiSid, group)));
        }

        return result;
      }
    }

    /// <summary>
    /// First throws InvalidOperationException when no user has this login, while an unknown group
    /// hash returns silently without saving.
    /// </summary>
    public void SetAutoLoginService(string userLogin, string groupHash, bool autoLogin)
    {
      lock (ProfilesEntitiesLock)
      {
        var user = ProfilesEntities.Users.Include(x => x.Groups).First(x => x.Login == userLogin);
        var group = user.Groups.FirstOrDefault(x => x.Hash == groupHash);
        if (group == null)
          return;
        
        group.AutoLogService = autoLogin;
        DbLockedResistantSaveAction();
      }
    }

    /// <summary>
    /// Counterpart of EncodeAndEncryptTokenString: Base64 text is decoded and then decrypted with
    /// the certificate's key.
    /// </summary>
    private string DecodeAndDecryptTokenString(string str)
    {
      var decrypted = CryptoUtils.Decrypt(Convert.FromBase64String(str), m_certHolder.Certificate);
      return decrypted;
    }
    
    /// <summary>
    /// Stored tokens are encrypted, so the database cannot filter on them. Every row is loaded and
    /// decrypted, then compared. The loop does not stop at a match, so if several rows decrypt to
    /// the same token the last one enumerated wins. The SID comes from the first remembered-user
    /// row, or the machine SID when that row's Sid is null; First throws when the user has no
    /// remembered rows.
    /// </summary>
    public IAuthCredentials FindCredentials(string token)
    {
      lock (ProfilesEntitiesLock)
      {
        Tokens foundToken = null;
        foreach (var storedToken in ProfilesEntities.Tokens.Include(x => x.Group).Include(x => x.Group.User).Include(x => x.Group.User.RememberedUsers))
        {
          string decoded_token = DecodeAndDecryptTokenString(storedToken.Token);
          if (decoded_token == token)
          {
            foundToken = storedToken;
          }
        }

        if (foundToken != null)
        {
          var userSid = foundToken.Group.User.RememberedUsers.First().Sid ?? WindowsPrincipalHelper.MachineSid;

          return MapUserModelToCredentialObj(foundToken.Group.User, userSid, foundToken.Group);
        }

        return null;
      }
    }

    /// <summary>
    /// Hashes the caller's token once and compares it with each stored hash in memory; as in
    /// FindCredentials, the last matching row wins and the same SID fallback applies.
    /// </summary>
    public IAuthCredentials FindCredentialsByClientToken(string clientToken)
    {
      lock (ProfilesEntitiesLock)
      {
        ClientTokens foundToken = null;
        var clientTokenHash = CryptoUtils.ComputeSha256(clientToken);
        foreach (var storedToken in ProfilesEntities.ClientTokens.Include(x => x.Group).Include(x => x.Group.User).Include(x => x.Group.User.RememberedUsers))
        {
          if (clientTokenHash == storedToken.Token)
          {
            foundToken = storedToken;
          }
        }
        if (foundToken == null)
          return null;

        var userSid = foundToken.Group.User.RememberedUsers.First().Sid ?? WindowsPrincipalHelper.MachineSid;
        return MapUserModelToCredentialObj(foundToken.Group.User, userSid, foundToken.Group);
      }
    }

    /// <summary>
    /// SingleOrDefault returns null for no match and throws if two rows share the same hash.
    /// </summary>
    public UserProfileInfo GetProfileInfo(string clientToken)
    {
      var clientTokenHash = CryptoUtils.ComputeSha256(clientToken);
      var clientToken2 = ProfilesEntities.ClientTokens.Include(x => x.Group).Include(x => x.Group.User).SingleOrDefault(x => x.Token == clientTokenHash);
      return clientToken2 == null ? null : new UserProfileInfo()
      {
        AccountId = clientToken2.Group.AccountId,
        Login = clientToken2.Group.User.Login,
        UserHash = clientToken2.Group.User.UserHash
      };
    }

    /// <summary>
    /// Deletes the whole profile reachable from this client token: the token row, every remembered
    /// SID of the user, the user, the group's device tokens and the group, all in one SaveChanges.
    /// Returns without change for an unknown token.
    /// </summary>
    public void RemoveUserProfile(string clientToken)
    {
      lock (ProfilesEntitiesLock)
      {
        var clientTokenHash = CryptoUtils.ComputeSha256(clientToken);
        var clientTokenRecord = ProfilesEntities.ClientTokens.Include(x => x.Group).Include(x => x.Group.User).Include(x => x.Group.Tokens).Include(x => x.Group.User.RememberedUsers).Include(x => x.Group.AutoLogGui).SingleOrDefault(x => x.Token == clientTokenHash);
        if (clientTokenRecord == null)
          return;

        var group = clientTokenRecord.Group;
        var tokens = clientTokenRecord.Group.Tokens;
        var user = clientTokenRecord.Group.User;
        // Copied with ToList so removing the rows cannot modify the navigation collection while
        // RemoveRange is enumerating it.
        var rememberedUsers = clientTokenRecord.Group.User.RememberedUsers.ToList();
        ProfilesEntities.ClientTokens.Remove(clientTokenRecord);
        ProfilesEntities.RememberedUsers.RemoveRange(rememberedUsers);
        ProfilesEntities.Users.Remove(user);
        ProfilesEntities.Tokens.RemoveRange(tokens);
        ProfilesEntities.Groups.Remove(group);

        ProfilesEntities.SaveChanges();
      }
    }
    /// <summary>
    /// Collects credentials for every group flagged for service auto-login.
    /// </summary>
    public IAuthCredentials[] GetDefaultUsers()
    {
      lock (ProfilesEntitiesLock)
      {
        var groups = ProfilesEntities.Groups.Where(x => x.AutoLogService == true).Include(x => x.User)
          .Include(x => x.User.RememberedUsers);
        var result = new List<IAuthCredentials>();
        foreach (var group in groups)
        {
          // SID choice order: first AutoLogGui entry, else the user's first remembered SID, and if
          // that is the system SID, the machine SID. Example: no AutoLogGui entry and a remembered
          // SID of S-1-5-18 leads to WindowsPrincipalHelper.MachineSid.
          bool isAutoLogGui = group.AutoLogGui != null;
          string sid = null;
          if (isAutoLogGui)
            sid = group.AutoLogGui.FirstOrDefault()?.Sid;

          if ((sid == null) || (sid == k_systemSid))
            sid = group.User.RememberedUsers.First().Sid; //for GUI without sid
          
          //For groups without SID
          if (sid == k_systemSid)
            sid = WindowsPrincipalHelper.MachineSid;
          result.Add(MapUserModelToCredentialObj(group.User, sid, group));
        }
        return result.ToArray();
      }
    }
    
    /// <summary>
    /// Only tracks a new SID-to-user row; the caller's save persists it.
    /// </summary>
    void SaveRemovedUserGui(string sid, Users user)
    {
     
      RememberedUsers row = new RememberedUsers() {Sid = sid, User = user};
      ProfilesEntities.RememberedUsers.Add(row);
    }

    void SaveRemovedUser(IAuthCredentials newCredentials, Users user)
    {
      SaveRemovedUser(user, newCredentials.AccountHash, newCredentials.Login, newCredentials.AccountId);
    }

    /// <summary>
    /// Creates the group with service auto-login enabled and the login as owner name; like
    /// SaveRemovedUserGui, nothing is saved here.
    /// </summary>
    void SaveRemovedUser(Users user, string groupHash, string loginRemoved, long accId)
    {
      Groups group = new Groups
      {
        Hash = groupHash,
        GroupOwnerName = loginRemoved,
        AutoLogService = true,
        User = user,
        AccountId = accId
      };
      ProfilesEntities.Groups.Add(group);
    }
    /// <summary>
    /// Looks only at the first group belonging to a user with this login, and answers false when
    /// there is none.
    /// </summary>
    public bool VerifyRemoteApiAccess(string login)
    {
      lock (ProfilesEntitiesLock)
      {
        var groups = ProfilesEntities.Groups.FirstOrDefault(x => x.User.Login == login);
        return groups?.RemoteApiAccess ?? false;
      }
    }

    /// <summary>
    /// The group must match both its hash and its user's SSO hash; otherwise the call does nothing.
    /// </summary>
    public void SetRemoteApiAccessForGroup(string groupHash, string ssoUserHash, bool remoteAccess)
    {
      lock (ProfilesEntitiesLock)
      {
        var group = ProfilesEntities.Groups.Include(x => x.User).FirstOrDefault(x => x.Hash == groupHash && x.User.UserHash == ssoUserHash);
        if (group == null)
          return;
        
        group.RemoteApiAccess = remoteAccess;
        DbLockedResistantSaveAction();
      }
    }
    
    /// <summary>
    /// The token is stored only in encrypted form, which is why FindCredentials has to decrypt each
    /// row to compare.
    /// </summary>
    public void AddToken(string groupHash, string ssoUserHash, string token, string device)
    {
      lock (ProfilesEntitiesLock)
      {
        var group = ProfilesEntities.Groups.FirstOrDefault(x => x.Hash == groupHash && x.User.UserHash == ssoUserHash);

        var encryptedToken = EncodeAndEncryptTokenString(token);

        var newToken = new Tokens { Token = encryptedToken, Group = group, Device = device };
        ProfilesEntities.Tokens.Add(newToken);
        ProfilesEntities.SaveChanges();
      }
    }

    /// <summary>
    /// UTF-8 bytes of the token are encrypted with the certificate held by RestApiCertificate.
    /// </summary>
    private string EncodeAndEncryptTokenString(string token)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(token);
      string encrypted = CryptoUtils.Encrypt(bytes, m_certHolder.Certificate);
      return encrypted;
    }

    /// <summary>
    /// Returns silently for an empty login, but throws for a non-positive accountId or an empty
    /// userHash. The user is looked up first by profile hash, then by login or alternative login.
    /// An existing user gets a new secret, the current login, any blank hash or id fields filled,
    /// and a SID row if this SID is new, but no new group. A new user also gets a PIN row with the
    /// "not set" marker (once per remote user id), a SID row and a group.
    /// </summary>
    public void AddOrUpdateCredentials(IAuthCredentials credentials, string profileHash, long userId,
      string userHash, long accountId, string userSid, string alternativeLogin = null)
    {
      lock (ProfilesEntitiesLock)
      {
        if (string.IsNullOrEmpty(credentials.Login))
          return;
        
        if (accountId <= 0)
          throw new ArgumentOutOfRangeException("accountId");

        if (string.IsNullOrEmpty(userHash))
          throw new NullReferenceException("userHash");

        Users user = null;
        
        if (!string.IsNullOrEmpty(profileHash))
        {
          user = ProfilesEntities.Users.Include(x => x.RememberedUsers).FirstOrDefault(x => x.ProfileHash == profileHash);
        }
        
        if (user == null)
        {
          if (alternativeLogin != null)
          {
            user = ProfilesEntities.Users.FirstOrDefault(x =>
              x.Login == credentials.Login || x.Login == alternativeLogin);
          }
          else
          {
            user = ProfilesEntities.Users.FirstOrDefault(x => x.Login == credentials.Login);
          }
        }
        
        if (user != null)
        {
          credentials.Accept(new UserCredentialsVisitor(user));
          // Example: found through alternativeLogin "old" while credentials.Login is "new", the
          // stored login becomes "new".
          if (user.Login != credentials.Login)
          {
            user.Login = credentials.Login;
          }

          if (string.IsNullOrEmpty(user.ProfileHash))
          {
            user.ProfileHash = profileHash;
          }
          if (string.IsNullOrEmpty(user.UserHash))
          {
            user.UserHash = userHash;
          }
          if (user.RemoteUserId == 0)
          {
            user.RemoteUserId = userId;
          }
          var foundUser = user.RememberedUsers.FirstOrDefault(x => x.Sid == userSid);
          if (foundUser == null)
          {
            SaveRemovedUserGui(userSid, user);
          }

        }
        else
        {
          // Set before SaveRemovedUser, which copies AccountId into the new group.
          credentials.AccountId = accountId;
          user = new Users
          {
            Login = credentials.Login,
            Password = string.Empty,
            ProfileHash = profileHash,
            RemoteUserId = userId,
            UserHash = userHash
          };

          if (!ProfilesEntities.UserPins.Any(x => x.RemoteUserId == userId))
          {
            ProfilesEntities.UserPins.Add(new UserPins()
            {
              IsPinSet = Encrypt((Helpers.SecurityDataHelper.GenerateSalt(userId.ToString(), userHash) + PinNotSet).ToCharArray()),
              RemoteUserId = userId
            });
          }
          
          credentials.Accept(new UserCredentialsVisitor(user));
          ProfilesEntities.Users.Add(user);
          SaveRemovedUserGui(userSid, user);
          SaveRemovedUser(credentials, user);
        }
        
        DbContextExtensions.SaveChangesWithLogging(ProfilesEntities);
      }
    }

    public void RemoveCredentialsByLogin(string login, string sid, bool removeDir = false)
    {
      lock (ProfilesEntitiesLock)
      {
        RemoveCredentialsBy(x => x.Login == login, sid);
        DbLockedResistantSaveAction();
      }
    }

    public void RemoveCredentialsByUserHash(string userHash)
    {
      lock (ProfilesEntitiesLock)
      {
        RemoveCredentialsBy(x => x.UserHash == userHash);
        DbLockedResistantSaveAction();
      }
    }

    void RemoveCredentialsBy(Func<Users, bool> func)
    {
      RemoveCredentialsBy(func, null);
    }

    /// <summary>
    /// The predicate is a Func rather than an expression, so FirstOrDefault runs in memory over the
    /// loaded users and their includes. The row to drop is the one for the given SID, or else the
    /// row whose SID equals the user's first remembered row. When the user has only one remembered
    /// row, the user itself is removed instead; nothing is saved here.
    /// </summary>
    void RemoveCredentialsBy(Func<Users, bool> func, string sid)
    {
      var user = ProfilesEntities.Users.Include(x => x.RememberedUsers).Include(x => x.Groups).ThenInclude(x => x.AutoLogGui).Include(x => x.Groups).ThenInclude(x => x.Tokens).FirstOrDefault(func);

      if (user == null)
        return;

      var rememberedUser = user.RememberedUsers.FirstOrDefault(x => sid != null && x.Sid == sid)
        ?? user.RememberedUsers.FirstOrDefault(x => x.Sid == user.RememberedUsers.First(r => r.UserId == user.UserId).Sid);
      if (rememberedUser == null)
        return;

      if (user.RememberedUsers.Count == 1)
      {
        ProfilesEntities.Users.Remove(user);
      }
      else
      {
        ProfilesEntities.RememberedUsers.Remove(rememberedUser);
      }
    }

    /// <summary>
    /// The AutoAuthCredentials object exists only to drive the visitor, which switches the user to
    /// the SSO form and stores hash, alt and old alt; the empty SID and group hash are never
    /// stored. Unknown logins are ignored.
    /// </summary>
    public void SaveAlt(string login, string ssoUserHash, string alt, string oldAlt, long accountId)
    {
      lock (ProfilesEntitiesLock)
      {
        if (ProfilesEntities.Users.Any(x => x.Login == login))
        {
          var user = ProfilesEntities.Users.First(x => x.Login == login);
          new AutoAuthCredentials(login, string.Empty, ssoUserHash, alt, oldAlt, string.Empty, accountId).Accept(new UserCredentialsVisitor(user));
          DbLockedResistantSaveAction();
        }
      }
    }
    
    /// <summary>
    /// Returns null when no user has this login.
    /// </summary>
    public string GetAlt(string login)
    {
      lock (ProfilesEntitiesLock)
      {
        var savedCredentials = GetSavedAutoAuthCredentials(login);
        return savedCredentials?.Alt;
      }
    }

    public string GetOldAlt(string login)
    {
      lock (ProfilesEntitiesLock)
      {
        var savedCredentials = GetSavedAutoAuthCredentials(login);
        return savedCredentials?.OldAlt;
      }
    }

    SSOSavedCredentials GetSavedAutoAuthCredentials(string login)
    {
      lock (ProfilesEntitiesLock)
      {
        var user = ProfilesEntities.Users.FirstOrDefault(x => x.Login == login);
        return user == null ? null : SSOSavedCredentials.Create(user.Password);
      }
    }
    
    /// <summary>
    /// Attempts SaveChanges up to four times. Only exceptions whose message contains "Unable to
    /// open the physical file" are retried, after a 3-second pause, and any other error is rethrown
    /// at once. Trace: with i at 3, 2 and 1 a failure sleeps and decrements, and at i = 0 the next
    /// failure is rethrown, so the longest wait is 9 seconds. Every failure is logged at Info level
    /// before the decision.
    /// </summary>
    public void DbLockedResistantSaveAction()
    {
      lock (ProfilesEntitiesLock)
      {
        int i = 3;
        while (i >= 0)
        {
          try
          {
            ProfilesEntities.SaveChanges();
            return;
          }
          catch (Exception ex)
          {
            IbardLogManager.ApplicationWideLogger.Info(ex);
            if (i > 0 && ex.Message.Contains("Unable to open the physical file"))
            {
              --i;
              Thread.Sleep(3000);
            }
            else
            {
              throw;
            }
          }
        }
      }
    }

    /// <summary>
    /// Only the SHA-256 hash of the client token is stored, so later lookups hash the caller's
    /// token before comparing.
    /// </summary>
    public void SaveClientToken(string clientToken, string accountHash, string SSOUserHash)
    {
      lock (ProfilesEntitiesLock)
      {
        var group = ProfilesEntities.Groups.Include(x => x.User).FirstOrDefault(x => x.Hash == accountHash && x.User.UserHash == SSOUserHash);
        var clientTokenHash = CryptoUtils.ComputeSha256(clientToken);
        var newClientToken = new ClientTokens { Token = clientTokenHash, Group = group };
        ProfilesEntities.ClientTokens.Add(newClientToken);
        ProfilesEntities.SaveChanges();
      }
    }

    /// <summary>
    /// True only when one stored row matches the token hash and its group and user match the
    /// identity's group hash, SSO hash and remote user id together.
    /// </summary>
    public bool FindClientToken(string clientToken, UserIdentity user)
    {
      lock (ProfilesEntitiesLock)
      {
        var clientTokenHash = CryptoUtils.ComputeSha256(clientToken);
        return ProfilesEntities.ClientTokens.Include(x => x.Group).ThenInclude(x => x.User).Any(x => x.Group.Hash == user.GroupHash && x.Token == clientTokenHash && x.Group.User.UserHash == user.SsoUserHash && x.Group.User.RemoteUserId == user.UserId);
      }
    }

    /// <summary>
    /// Single throws unless the settings table holds exactly one row.
    /// </summary>
    public Settings GetSettings()
    {
      return ProfilesEntities.Settings.Single();
    }

    public void SetAutoUpdateOption(bool autoUpdate)
    {
      lock (ProfilesEntitiesLock)
      {
        var setting = ProfilesEntities.Settings.Single();
        setting.AutoUpdate = autoUpdate;
        ProfilesEntities.SaveChanges();
      }
    }

    /// <summary>
    /// Returns the encrypted flag as stored; Single throws when no PIN row exists for this user id.
    /// </summary>
    public string GetIsPinSetFlag(long userId)
    {
      lock (ProfilesEntitiesLock)
      {
        return ProfilesEntities.UserPins.Single(x => x.RemoteUserId == userId).IsPinSet;
      }
    }

    public AppLockSettings GetAppLockSettings(long userId)
    {
      lock (ProfilesEntitiesLock)
      {
        var user = ProfilesEntities.UserPins.Single(x => x.RemoteUserId == userId);
        return new AppLockSettings()
        {
          InactivityTime = user.InactivityTime,
          RemainingAttempts = user.RemainingAttempts
        };
      }
    }

    /// <summary>
    /// The read and decrement both happen under the lock, so concurrent calls cannot lose a
    /// decrement.
    /// </summary>
    public void DecreaseRemainingAttempts(long userId)
    {
      lock (ProfilesEntitiesLock)
      {
        ProfilesEntities.UserPins.Single(x => x.RemoteUserId == userId).RemainingAttempts--;
        ProfilesEntities.SaveChanges();
      }
    }

    public void ResetRemainingAttempts(long userId)
    {
      lock (ProfilesEntitiesLock)
      {
        ProfilesEntities.UserPins.Single(x => x.RemoteUserId == userId).RemainingAttempts = MaxPinAttempts;
        ProfilesEntities.SaveChanges();
      }
    }

    /// <summary>
    /// Returns PinHash exactly as SetPin stored it from the request.
    /// </summary>
    public string GetPin(long userId)
    {
      lock (ProfilesEntitiesLock)
      {
        return ProfilesEntities.UserPins.Single(x => x.RemoteUserId == userId).PinHash;
      }
    }

    /// <summary>
    /// Example: an empty NewPin stores the "false" marker behind the salt, and a non-empty one
    /// stores "true". RemainingAttempts is not touched here.
    /// </summary>
    public void SetPin(long userId, string userHash, SetPinRequest setPinRequest)
    {
      lock (ProfilesEntitiesLock)
      {
        var user = ProfilesEntities.UserPins.Single(x => x.RemoteUserId == userId);

        user.PinHash = setPinRequest.NewPin;
        user.IsPinSet = Encrypt((Profiles.Helpers.SecurityDataHelper.GenerateSalt(userId.ToString(), userHash) + (String.IsNullOrEmpty(setPinRequest.NewPin) ? PinNotSet : PinSet)).ToCharArray());
        user.InactivityTime = setPinRequest.InactivityTime;
        ProfilesEntities.SaveChanges();
      }
    }

    /// <summary>
    /// Writes the chosen secret form into a tracked Users entity without saving; the caller's save
    /// persists it, and MapUserModelToCredentialObj reads it back.
    /// </summary>
    private class UserCredentialsVisitor : IAuthCredentialsVisitor
    {
      private readonly Users m_user;

      public UserCredentialsVisitor(Users user)
      {
        m_user = user;
      }

      public void VisitPlainAuthCredentials(IPlainAuthCredentials credentials)
      {
        m_user.PasswordType = (int)PasswordType.Plain;
        m_user.Password = Encrypt(credentials.Password);
      }

      public void VisitAutoAuthCredentials(IAutoAuthCredentials credentials)
      {
        m_user.PasswordType = (int)PasswordType.SSO;
        m_user.Password = new SSOSavedCredentials(credentials.SSOUserHash, credentials.Alt, credentials.OldAlt).ToString();
      }

      public void VisitAuthCredentials(IAuthCredentials credentials)
      {
        m_user.PasswordType = (int)PasswordType.Dummy;
        // Dummy credentials carry no secret, so a fixed string from the string table fills the
        // password column.
        m_user.Password = StringResources.StringTable.GetString133();
      }
    }
  }
}
