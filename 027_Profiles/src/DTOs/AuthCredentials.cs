using Helpers;
using System;
using Profiles.Interfaces;

namespace Profiles.DTOs
{
    [Serializable]
    public class AuthCredentials: IAuthCredentials
    {
        /// <summary>
        /// Creates new instance of <see cref="AuthCredentials"/> with specified parameters.
        /// </summary>
        /// <param name="login">User login.</param>
        /// <param name="sid">User SID.</param>
        /// <param name="accountHash">Account hash.</param>
        /// <param name="accountId">Account ID.</param>
        public AuthCredentials(string login, string sid, string accountHash, long accountId)
        {
            Login = login;
            Sid = sid;
            AccountHash = accountHash;
            AccountId = accountId;
        }

        /// <summary>
        /// Creates new instance of <see cref="AuthCredentials"/> with specified parameters.
        /// </summary>
        /// <param name="sid">User SID.</param>
        /// <param name="accountHash">Account hash.</param>
        /// <param name="accountId">Account ID.</param>
        /// <remarks>This constructor is usually used in <see cref="Converters.JsonCredentialsConverter"/>, because JSON object does not contain login. But we do not want our auth client to be cluttered with data from JSON - it proves to become unmanageable (credentials should be "isolated" as much as possible).</remarks>
        public AuthCredentials(string sid, string accountHash, long accountId)
        {
            Sid = sid;
            AccountHash = accountHash;
            AccountId = accountId;
        }


        /// <summary>
        /// Login stays null here, which changes hashing and equality.
        /// </summary>
        public AuthCredentials(string sid, string accountHash, long accountId, string userSid)
        {
            Sid = sid;
            AccountHash = accountHash;
            AccountId = accountId;
            UserSid = userSid;
        }

        /// <summary>
        /// User login.
        /// </summary>

        public string Login { get; set; }

        /// <summary>
        /// User's SID, as it is returned from authentication client.
        /// </summary>
        public string Sid { get; private set; }

        /// <summary>
        /// User's account hash, as it is returned from authentication client.
        /// </summary>
        public string AccountHash { get; set; }

        /// <summary>
        /// User's account ID, as it is returned from authentication client.
        /// </summary>
        public long AccountId { get; set; }

        public string UserSid { get; set; }
        public virtual void Accept(IAuthCredentialsVisitor visitor)
        {
            visitor.VisitAuthCredentials(this);
        }

        /// <summary>
        /// Hash uses only Login and Sid, a subset of the fields Equals compares, so equal objects
        /// always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return EqualityHelper<AuthCredentials>.GetHashCode(Login, Sid);
        }

        public override bool Equals(object obj)
        {
            // AccountId and UserSid are ignored, so credentials differing only in these count as
            // equal.
            return EqualityHelper<AuthCredentials>.Equals(this, obj, (c, d) => c.Login == d.Login && c.Sid == d.Sid && c.AccountHash == d.AccountHash);
        }
    }
}
