/*
 * Exposes the loaded key and IV, and the operations that save, import, check and reload them.
 */
using CoreStructure.ApiContracts.ApiRequests.Settings;

namespace EncryptionStreams.Crypt
{
	public interface ICryptingProperties
	{
		byte[] Key { get; }
		byte[] IV { get; }

		bool IsKeySet { get; }

		EncryptorConfigResponse GetEncryptor();

		void SaveEncryptor(EncryptorConfig request);

		void ImportEncryptor(string newPath, bool setAsDefault);

		string CheckEncryptor();

		void LoadKeyAndIV();
	}
}
