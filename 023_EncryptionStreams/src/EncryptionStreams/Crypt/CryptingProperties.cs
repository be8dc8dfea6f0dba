/*
 * Keeps the symmetric key and IV used by the encryption streams, and remembers where they are
 * stored. The key file holds the key bytes followed by the IV bytes. Its path is kept in the
 * profile configuration as Base64 of a TripleDES-encrypted string. Reload turns a path file
 * dropped in the user directory into that stored form, deletes the file, then imports the key from
 * the decrypted path. SaveEncryptor writes a new key file and ImportEncryptor reads one; Key and
 * IV throw until one of these has loaded them.
 */
using System;
using System.IO;
using System.Linq;
using CoreStructure.ApiContracts.ApiRequests.Settings;
using CoreStructure.Configuration;
using EncryptionStreams.Messages;
using MiddleLayer;
using MiddleLayer.Crypt.Exceptions;
using NLog;
using Helpers;

namespace EncryptionStreams.Crypt
{
	using System.Security.Cryptography;

	public class CryptingProperties : ICryptingProperties
	{
		private const int KeyBlockSize = 32;
		private const int IVBlockSize = 32;

		private readonly ProfileConfiguration _profileConfiguration;
		private readonly ILogger _logger;
		
		private string _keyFilePath;
		private byte[] _key;
		private byte[] _iv;
		private readonly ILoggedUserContext _userContext;

		public string KeyFilePath { get => _keyFilePath; private set => _keyFilePath = value; }
		/// <summary>
		/// True only while both arrays are loaded and the key file still exists. Reading it clears
		/// both arrays if the file has been removed, so later Key or IV reads throw.
		/// </summary>
		public bool IsKeySet => _key != null && _iv != null && IsKeyValid;

		private bool IsKeyValid
		{
			get
			{
				if (File.Exists(_keyFilePath))
				{
					return true;
				}
				_iv = null;
				_key = null;
				return false;
			}
		}

		public byte[] Key
		{
			get
			{
				if (_key == null)
				{
					throw new EncryptionKeyNotFound();
				}
				return _key;
			}
			private set => _key = value;
		}

		public byte[] IV
		{
			get
			{
				if (_iv == null)
				{
					throw new EncryptionKeyNotFound();
				}
				return _iv;
			}
			private set => _iv = value;
		}

		/// <summary>
		/// Only an exactly empty stored string counts as not remembered.
		/// </summary>
		public bool IsPathRemembered => _profileConfiguration.EncryptionKeyPath != string.Empty;

		public CryptingProperties(ILoggedUserContext userContext, ProfileConfiguration profileConfiguration, ILogger logger)
		{
			if (userContext == null) throw new ArgumentNullException(MessageStrings.GetText19());
			if (string.IsNullOrEmpty(userContext.CryptingStoreKeyFilePath)) throw new ArgumentException(MessageStrings.GetText20());
			if (profileConfiguration == null) throw new ArgumentNullException(MessageStrings.GetText21());

			_userContext = userContext;
			_profileConfiguration = profileConfiguration;
			_logger = logger ?? throw new ArgumentNullException(MessageStrings.GetText22());
		}

		/// <summary>
		/// Pulls a pending path file into the profile, then loads the key from the remembered path,
		/// or clears the key when no path is remembered.
		/// </summary>
		public void Reload()
		{
			// - get file with encryption key path from user directory
			if (File.Exists(_userContext.CryptingStoreKeyFilePath))
			{
				try
				{
					var content = File.ReadAllBytes(_userContext.CryptingStoreKeyFilePath);
					// The raw file bytes are stored as Base64, and DecryptWithTDes later reads
					// them back as an encrypted path. If reading or deleting fails, the error is
					// only logged and any earlier stored path is used.
					_profileConfiguration.EncryptionKeyPath = Convert.ToBase64String(content);
					File.Delete(_userContext.CryptingStoreKeyFilePath);
				}
				catch (Exception exception)
				{
					_logger.Error(exception);
				}
			}

			// - try to set crypting properties using key path
			if (_profileConfiguration.EncryptionKeyPath != string.Empty)
			{
				var encryptedAesKeyPath = DecryptWithTDes(Convert.FromBase64String(_profileConfiguration.EncryptionKeyPath));
				try
				{
					// Passing true re-encrypts and stores the same path, keeping it as the
					// default.
					ImportEncryptor(encryptedAesKeyPath, true);
				}
				catch (CryptoException cryptoExceptionFailedImport)
				{
					// A failed import clears the key and forgets the path, so the next Reload does
					// not try the same file again.
					Reset();
					DeletePathToAESKeyFile();
					throw cryptoExceptionFailedImport;
				}
			}
			else
			{
				Reset();
			}
		}

		#region CryptographyOperations

		/// <summary>
		/// Runs the ciphertext through a TripleDES decryptor into memory. FlushFinalBlock processes
		/// the last padded block before the plaintext is read back as text.
		/// </summary>
		private static string DecryptWithTDes(byte[] content)
		{
			var tdes = new TripleDESCryptoServiceProvider
			{
				IV = Resource.QueueJournalEncryptionIV,
				Key = Resource.QueueJournalEncryptionKey
			};

			var memoryStream = new MemoryStream();
			var decodeStream = new CryptoStream(memoryStream, tdes.CreateDecryptor(), CryptoStreamMode.Write);
			decodeStream.Write(content, 0, content.Length);
			decodeStream.FlushFinalBlock();
			memoryStream.Position = 0;
			var reader = new StreamReader(memoryStream);
			var decrypted = reader.ReadToEnd();
			reader.Close();
			return decrypted;
		}

		private static byte[] EncryptWithTDes(string path)
		{
			var tdes = new TripleDESCryptoServiceProvider
			{
				IV = Resource.QueueJournalEncryptionIV,
				Key = Resource.QueueJournalEncryptionKey
			};

			// - Encrypt Path by TDes
			var memoryStream = new MemoryStream();
			var encodeStream = new CryptoStream(memoryStream, tdes.CreateEncryptor(), CryptoStreamMode.Write);
			var writer = new StreamWriter(encodeStream);
			writer.Write(path);
			// Flush pushes the buffered characters into the crypto stream before FlushFinalBlock
			// pads and encrypts the last block, so none are left out of the ciphertext.
			writer.Flush();
			encodeStream.FlushFinalBlock();
			var encrypted = memoryStream.ToArray();
			writer.Close();
			return encrypted;
		}

		#endregion

		/// <summary>
		/// Writes the request's key and IV to request.Path as one file, and always remembers that
		/// path as the default.
		/// </summary>
		public void SaveEncryptor(EncryptorConfig request)
		{
			KeyFilePath = request.Path;
			Key = request.Key;
			IV = request.InitializationVector;
			DumpKeyAndIVToFile(request.Path);

			_profileConfiguration.HasEncryptionKeyEverBeenSet = true;
			
			RememberFileLocation(true);
		}
		
		/// <summary>
		/// Loads key and IV from newPath. With setAsDefault false, the stored path is cleared
		/// instead of replaced, so Reload will not find it later.
		/// </summary>
		public void ImportEncryptor(string newPath, bool setAsDefault)
		{
			KeyFilePath = newPath;
			LoadKeyAndIV();
			_profileConfiguration.HasEncryptionKeyEverBeenSet = true;
			RememberFileLocation(setAsDefault);
		}

		public string CheckEncryptor()
		{
			try
			{
				if (_profileConfiguration.HasEncryptionKeyEverBeenSet)
				{
					return DecryptWithTDes(Convert.FromBase64String(_profileConfiguration.EncryptionKeyPath));
				}
				throw new EncryptionKeyNotFound();
			}
			catch (EncryptionKeyNotFound e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Key and IV are reloaded from the current KeyFilePath, while Path reports the path
		/// decrypted from the profile. Each byte is returned widened to an int, so 255 stays 255.
		/// </summary>
		public EncryptorConfigResponse GetEncryptor()
		{
			try
			{
				if (_profileConfiguration.HasEncryptionKeyEverBeenSet)
				{
					var aesKeyPath = DecryptWithTDes(Convert.FromBase64String(_profileConfiguration.EncryptionKeyPath));
					LoadKeyAndIV();
					var data = new EncryptorConfigResponse
					{
						Key = _key.Select(t=>(int)t).ToArray(),
						InitializationVector = _iv.Select(t=>(int)t).ToArray(),
						Path = aesKeyPath
					};
					return data;
				}

				throw new EncryptionKeyNotFound();
			}
			catch (EncryptionKeyNotFound encryptionKeyNotFound)
			{
				_logger.Warn(MessageStrings.GetText23(), MessageStrings.GetText24());
				throw encryptionKeyNotFound;
			}
		}

		public void Reset()
		{
			IV = null;
			Key = null;
		}

		public void DeletePathToAESKeyFile()
		{
			_profileConfiguration.EncryptionKeyPath = string.Empty;
		}
		
		private void RememberFileLocation(bool shouldBeRemembered)
		{
			if (shouldBeRemembered)
			{
				RememberAESKeyPath(_keyFilePath);
			}
			else
			{
				DeletePathToAESKeyFile();
			}
		}

		private void RememberAESKeyPath(string path)
		{
			_profileConfiguration.EncryptionKeyPath = Convert.ToBase64String(EncryptWithTDes(path));
		}

		/// <summary>
		/// Splits the key file into equal halves: a 64-byte file gives a 32-byte key and a 32-byte
		/// IV, while a 63-byte file raises CryptoFileException. A missing file is logged and
		/// rethrown as EncryptionKeyNotFound; any other failure is wrapped in CryptoFileException.
		/// </summary>
		public void LoadKeyAndIV()
		{
			try
			{
				if (!File.Exists(_keyFilePath))
				{
					throw new EncryptionKeyNotFound();
				}

				var fileContent = File.ReadAllBytes(_keyFilePath);

				if (fileContent.Length % 2 != 0)
				{
					throw new CryptoFileException();
				}

				_key = new byte[fileContent.Length / 2];
				_iv = new byte[fileContent.Length / 2];

				Array.Copy(fileContent, 0, _key, 0, _key.Length);
				Array.Copy(fileContent, _key.Length, _iv, 0, _iv.Length);

				_profileConfiguration.HasEncryptionKeyEverBeenSet = true;
			}
			catch (EncryptionKeyNotFound)
			{
				_logger.Error(MessageStrings.GetText25(), MessageStrings.GetText26(), _keyFilePath);
				throw;
			}
			catch (IOException ioException)
			{
				throw new CryptoFileException(ioException);
			}
			catch (Exception e)
			{
				throw new CryptoFileException(e);
			}
		}

		/// <summary>
		/// Writes the key and then the IV back to back. LoadKeyAndIV can only split this correctly
		/// when both arrays have the same length. Failures are logged and rethrown unchanged.
		/// </summary>
		private void DumpKeyAndIVToFile(string path)
		{
			try
			{
				var big = new byte[_key.Length + _iv.Length];
				Array.Copy(_key, 0, big, 0, _key.Length);
				Array.Copy(_iv, 0, big, _key.Length, _iv.Length);
				File.WriteAllBytes(path, big);
			}
			catch (Exception e)
			{
				_logger.Warn(MessageStrings.GetText27(), MessageStrings.GetText28(), e.Message);
				throw;
			}
		}
	}
}
