/*
 * Holds the credentials for a login-and-password sign-in, with the password kept as a char array.
 * The sid given to the constructor also becomes UserSid. Accept sends the object to the visitor's
 * plain-credentials method.
 */
using Helpers;
using System;
using System.Linq;

namespace Profiles.DTOs
{
    [Serializable]
	public class PlainAuthCredentials : AuthCredentials, Profiles.Interfaces.IPlainAuthCredentials
	{
        public PlainAuthCredentials(string login, string sid, char[] password, string groupHash, long accountId)
            : base(login, sid, groupHash, accountId)
        {
            Password = password;
            UserSid = sid;
        }

        public char[] Password { get; private set; }

        public override int GetHashCode()
        {
            // The password array is hashed by its own helper call before being combined with the
            // base hash.
            return global::Helpers.EqualityHelper<PlainAuthCredentials>.GetHashCode(base.GetHashCode(), global::Helpers.EqualityHelper<PlainAuthCredentials>.GetHashCode(Password));
        }

        public override bool Equals(object obj)
        {
            return global::Helpers.EqualityHelper<PlainAuthCredentials>.Equals(this, obj,
                new global::Helpers.EqualityHelper<PlainAuthCredentials>.EqualityHelperComparer<PlainAuthCredentials>
                    ((c, d) => c.Login == d.Login && c.Sid == d.Sid && c.Password.SequenceEqual(d.Password)));
        }

        public override void Accept(Interfaces.IAuthCredentialsVisitor visitor)
        {
            visitor.VisitPlainAuthCredentials(this);
        }
    }
}
