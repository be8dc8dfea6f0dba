/*
 * Holds the credentials for an automatic sign-in: an SSO user hash plus current and previous Alt
 * values, on top of the base credentials. Each constructor passes a different set of arguments to
 * its base constructor and then sets the same three extra values. Accept sends the object to the
 * visitor's auto-auth method.
 */
using System;

namespace Profiles.DTOs
{
    [Serializable]
	public class AutoAuthCredentials : AuthCredentials, Profiles.Interfaces.IAutoAuthCredentials
	{
        public AutoAuthCredentials(string login, string sid, string ssoUserHash, string alt, string oldAlt, string groupHash, long accountId)
            : base(login, sid, groupHash, accountId)
        {
            SSOUserHash = ssoUserHash;
            Alt = alt;
            OldAlt = oldAlt;
        }

        /// <summary>
        /// This overload also hands userSid to the base constructor.
        /// </summary>
        public AutoAuthCredentials(string sid, string ssoUserHash, string alt, string oldAlt, string groupHash, long accountId, string userSid)
            : base(sid, groupHash, accountId, userSid)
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
        /// <summary>
        /// Alt and OldAlt can change after construction and both feed GetHashCode, so they must not
        /// change while the instance is a key in a hashed collection.
        /// </summary>
        public string Alt { get; set; }
        public string OldAlt { get; set; }

        public override void Accept(Interfaces.IAuthCredentialsVisitor visitor)
        {
            visitor.VisitAutoAuthCredentials(this);
        }

        public override int GetHashCode()
        {
            // The hash mixes the base hash with Alt, OldAlt and SSOUserHash.
            return global::Helpers.EqualityHelper<AutoAuthCredentials>.GetHashCode(base.GetHashCode(), Alt, OldAlt, SSOUserHash);
        }

        public override bool Equals(object obj)
        {
            // Two instances are equal when Login, Sid, Alt, OldAlt and SSOUserHash all match;
            // GroupHash and AccountId play no part in this comparison.
            return global::Helpers.EqualityHelper<AutoAuthCredentials>.Equals(this, obj,
                new global::Helpers.EqualityHelper<AutoAuthCredentials>.EqualityHelperComparer<AutoAuthCredentials>
                    ((c, d) => c.Login == d.Login && c.Sid == d.Sid && c.Alt == d.Alt && c.OldAlt == d.OldAlt && c.SSOUserHash == d.SSOUserHash));
        }
    }
}
