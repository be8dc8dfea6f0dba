/*
 * Credential records with value equality and visitor double dispatch. AuthCredentials holds login,
 * Sid, account hash and account id. PlainAuthCredentials adds a password array, and
 * AutoAuthCredentials adds an SSO user hash and alternate values; each overrides Accept so a
 * visitor receives the concrete kind without casts. SSOSavedCredentials round-trips its three
 * strings through compact JSON and Base64 via ToString and Create.
 */
using Helpers;
using System;
using System.Linq;
using System.Text;

namespace Profiles
{
    [Serializable]
    public class AuthCredentials : IAuthCredentials
    {
        public AuthCredentials(string login, string sid, string accountHash, long accountId)
        {
            Login = login;
            Sid = sid;
            AccountHash = accountHash;
            AccountId = accountId;
        }

        /// <summary>
        /// Leaves Login null, so equality then rests on Sid and AccountHash matching another
        /// instance whose Login is also null.
        /// </summary>
        public AuthCredentials(string sid, string accountHash, long accountId)
        {
            Sid = sid;
            AccountHash = accountHash;
            AccountId = accountId;
        }

        public string Login { get; set; }
        public string Sid { get; private set; }
        public string AccountHash { get; set; }
        public long AccountId { get; set; }
        public virtual void Accept(IAuthCredentialsVisitor visitor) => visitor.VisitAuthCredentials(this);
        /// <summary>
        /// Hashes only Login and Sid, fields that Equals also compares, so equal instances hash
        /// alike; AccountId takes part in neither.
        /// </summary>
        public override int GetHashCode()
        {
            return EqualityHelper<AuthCredentials>.GetHashCode(Login, Sid);
        }
        public override bool Equals(object obj)
        {
            return EqualityHelper<AuthCredentials>.Equals(this, obj, ( a1, a2 ) => a1.Login == a2.Login && a1.Sid == a2.Sid && a1.AccountHash == a2.AccountHash);
        }
    }

    [Serializable]
    public class PlainAuthCredentials : AuthCredentials, IPlainAuthCredentials
    {
        /// <summary>
        /// groupHash is passed to the base and stored as AccountHash.
        /// </summary>
        public PlainAuthCredentials(string login, string sid, char[] password, string groupHash, long accountId)
            : base(login, sid, groupHash, accountId)
        {
            Password = password;
        }

        /// <summary>
        /// Holds the same array the constructor received, not a copy of it.
        /// </summary>
        public char[] Password { get; private set; }

        public override int GetHashCode()
        {
            return EqualityHelper<PlainAuthCredentials>.GetHashCode(base.GetHashCode(), EqualityHelper<PlainAuthCredentials>.GetHashCode(Password));
        }
        public override bool Equals(object obj)
        {
            // Passwords are compared by content rather than by reference; AccountHash is not
            // compared here, unlike the base Equals.
            return EqualityHelper<PlainAuthCredentials>.Equals(this, obj, ( pa1, pa2 ) => pa1.Login == pa2.Login && pa1.Sid == pa2.Sid && pa1.Password.SequenceEqual(pa2.Password));
        }

        public override void Accept(IAuthCredentialsVisitor visitor) => visitor.VisitPlainAuthCredentials(this);
    }

    [Serializable]
    public class SSOSavedCredentials
    {
        public SSOSavedCredentials(string ssoHash, string alt, string oldAlt)
        {
            SSOHash = ssoHash;
            Alt = alt;
            OldAlt = oldAlt;
        }

        public string SSOHash { get; private set; }
        public string Alt { get; private set; }
        public string OldAlt { get; private set; }

        /// <summary>
        /// Inverse of ToString: Base64 to bytes, UTF-8 to text, then JSON to object. A malformed
        /// Base64 string makes Convert.FromBase64String throw FormatException.
        /// </summary>
        public static SSOSavedCredentials Create(string encoded) =>
            Newtonsoft.Json.JsonConvert.DeserializeObject<SSOSavedCredentials>(Encoding.UTF8.GetString(Convert.FromBase64String(encoded)));

        /// <summary>
        /// Compact JSON of SSOHash, Alt and OldAlt, UTF-8 encoded and then Base64, so the result is
        /// a single ASCII-safe string that Create reads back.
        /// </summary>
        public override string ToString() => 
            Convert.ToBase64String(Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.None)));
    }

    [Serializable]
    public class AutoAuthCredentials : AuthCredentials, IAutoAuthCredentials
    {
        /// <summary>
        /// As in the plain variant, groupHash becomes the base AccountHash.
        /// </summary>
        public AutoAuthCredentials(string login, string sid, string ssoUserHash, string alt, string oldAlt, string groupHash, long accountId)
            : base(login, sid, groupHash, accountId)
        {
            SSOUserHash = ssoUserHash;
            Alt = alt;
            OldAlt = oldAlt;
        }

        public AutoAuthCredentials(string sid, string ssoUserHash, string alt, string oldAlt, string groupHash, long accountId)
            : base(sid, groupHash, accountId)
        {
            SSOUserHash = ssoUserHash;
            Alt = alt;
            OldAlt = oldAlt;
        }

        public string SSOUserHash { get; private set; }

        public string Alt { get; set; }

        public string OldAlt { get; set; }

        public override void Accept(IAuthCredentialsVisitor visitor) => visitor.VisitAutoAuthCredentials(this);

        /// <summary>
        /// Includes the settable Alt and OldAlt, so changing either one alters the hash of an
        /// instance already held in a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            return EqualityHelper<AutoAuthCredentials>.GetHashCode(base.GetHashCode(), Alt, OldAlt, SSOUserHash);
        }

        /// <summary>
        /// Compares Login, Sid, Alt, OldAlt and SSOUserHash; AccountHash and AccountId are left
        /// out.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EqualityHelper<AutoAuthCredentials>.Equals(this, obj, ( pa1, pa2 ) =>
                pa1.Login == pa2.Login &&
                pa1.Sid == pa2.Sid &&
                pa1.Alt == pa2.Alt &&
                pa1.OldAlt == pa2.OldAlt &&
                pa1.SSOUserHash == pa2.SSOUserHash);
        }
    }
}
