/*
 * Takes a read-only copy of a logged-in user's ids and hashes from the context. Equality checks
 * the account hash, UserId and AccountId.
 */
using Helpers;
using System;

namespace Profiles.DTOs {

	public sealed class UserIdentity : IEquatable<UserIdentity> {

		readonly string hash;

		public readonly long UserId;
		public readonly long AccountId;
		public readonly string SsoUserHash;
		public readonly string GroupHash;

		public UserIdentity(ILoggedUserContext userContext) {
			AccountId = userContext.AccountId;
			hash = userContext.AccountHash;
			UserId = userContext.UserId;
			SsoUserHash = userContext.SSOUserHash;
			GroupHash = userContext.GroupHash;
		}

		public bool Equals(UserIdentity other) {
			return hash == other.hash && UserId == other.UserId && AccountId == other.AccountId;
		}
		public override int GetHashCode() {
			// Hashing only UserId stays consistent with Equals, because equal instances always
			// share the same UserId.
			return UserId.GetHashCode();
		}
		public override bool Equals(object obj) {
			var other = obj as UserIdentity;
			if (other != null) {
				return Equals(other);
			}
			return false;
		}

		public override string ToString() {
			// For example, UserId 7 and AccountId 42 give "7_42".
			return $"{UserId}_{AccountId}";
		}

	}
}
