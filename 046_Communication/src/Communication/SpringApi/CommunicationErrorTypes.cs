/*
 * Holds the error text values as internal string constants, visible only inside this assembly.
 * ErrorSpecificType holds account and user conditions, and ErrorType holds broad categories.
 */
namespace Communication.SpringApi
{
	internal static class ErrorSpecificType
	{
		public const string UserInactive = "userInactive";
		public const string UserAccountBlocked = "userAccountBlocked";
		public const string AccountExpired = "accountExpired";
		public const string AccountSuspended = "accountSuspended";
		public const string AccountNotFound = "accountNotFound";
		public const string NoAccountAvailable = "noAccountAvailable";
		public const string MultipleAccountsAvailable = "multipleAccountsAvailable";
	}

	/// <summary>
	/// The values are exact camelCase strings. Changing one changes which text compares equal under
	/// ordinal string equality.
	/// </summary>
	internal static class ErrorType
	{
		public const string BadRequest = "badRequest";
		public const string AuthenticationFailed = "authenticationFailed";
	}
}
