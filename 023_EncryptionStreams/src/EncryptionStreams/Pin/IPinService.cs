/*
 * Declares operations for setting and checking a PIN, turning off PIN change and reading app-lock
 * settings.
 */
namespace EncryptionStreams.Pin
{
	using CoreStructure.ApiContracts.ApiRequests.Settings;
	using CoreStructure.ApiContracts.ApiResponses.Settings;

	public interface IPinService
	{
		void SetPin(SetPinRequest setPinRequest);

		void VerifyPin(string pin);

		void DisablePinChange();

		AppLockSettings GetAppLockSettings();
	}
}
