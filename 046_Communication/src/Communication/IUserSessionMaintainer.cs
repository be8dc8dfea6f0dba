/*
 * Keeps the user's local session: its id, an optional region, renewal and a change event. It also
 * covers authorization, logout, login history, about info and user-hash lookup.
 */
using System;
using System.Threading.Tasks;
using Communication.SpringApi.Responses;
using Profiles.Interfaces;

namespace Communication
{
	public interface IUserSessionMaintainer
	{
		string LocalSessionId { get; }

		Guid? RegionId { get; }

		Task RenewLocalSession();

		event EventHandler<SessionChangeEventArgs> SessionChanged;

		/// <summary>
		/// This is synchronous, while VerifyAlt is asynchronous and checks an unencrypted value
		/// against a user hash.
		/// </summary>
		string EncryptAlt(string unencryptedAlt);

		Task<LoginResult> Authorize(IAuthCredentials credentials);
		Task<bool> VerifyAlt(string unencryptedAlt, string userHash);
		Task Logout();

		Task<AboutResponse> About();

		Task LoginHistory();

		Task<string> GetUserHash(IAuthCredentials credentials);
	}
}
