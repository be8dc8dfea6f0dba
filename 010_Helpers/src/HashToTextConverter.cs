/*
 * Hashes text or bytes with a given hash algorithm and returns the digest as lowercase hex. The
 * MD5 and SHA-1 subclasses only choose the algorithm. Both overloads lock on the algorithm
 * instance, so calls on one converter never use its internal state at the same time.
 */
using System.Globalization;
using System.Security.Cryptography;

namespace Helpers
{
	public class HashToTextConverter
	{
		private readonly HashAlgorithm _usedAlgorithm;
		private readonly CultureInfo _conversionCulture;

		public HashToTextConverter(HashAlgorithm usedAlgorithm)
		{
			_usedAlgorithm = usedAlgorithm;
			// An empty culture name gives the invariant culture, which is used for hex formatting.
			_conversionCulture = new CultureInfo("");
		}

		public virtual string ComputeMessageHash(string message)
		{
			string hash = null;

			lock (_usedAlgorithm)
			{
				// ASCII encoding replaces each non-ASCII character with '?', so for example "é"
				// and "ü" hash the same.
				byte[] arrMessage = System.Text.Encoding.ASCII.GetBytes(message);
				arrMessage = _usedAlgorithm.ComputeHash(arrMessage);

				hash = string.Empty;
				//Convert to hexadecimal view
				for (int i = 0; i < arrMessage.Length; i++)
				{
					// Each byte becomes two lowercase hex digits, so 10 gives 0a. MD5 gives 32
					// characters and SHA-1 gives 40.
					hash += arrMessage[i].ToString("x2", _conversionCulture).ToLower(_conversionCulture);
				}
			}
			return hash;
		}

		public virtual string ComputeMessageHash(byte[] message)
		{
			// This overload takes the same lock, so calls concurrent with others on the same
			// instance are serialised.
			byte[] arrMessage;
			lock (_usedAlgorithm)
			{
				arrMessage = _usedAlgorithm.ComputeHash(message);
			}

			string hash = string.Empty;
			//Convert to hexadecimal view
			for (int i = 0; i < arrMessage.Length; i++)
			{
				hash += arrMessage[i].ToString("x2", _conversionCulture).ToLower(_conversionCulture);
			}

			return hash;
		}
	}

	public class MD5HashToTextConverter : HashToTextConverter
	{
		public MD5HashToTextConverter() : base(new MD5CryptoServiceProvider())
		{ }
	}

	public class Sha1HashToTextConverter : HashToTextConverter
	{
		public Sha1HashToTextConverter() : base(new SHA1CryptoServiceProvider())
		{ }
	}
}
