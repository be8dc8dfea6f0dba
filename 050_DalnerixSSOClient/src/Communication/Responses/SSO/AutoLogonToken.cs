using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Dalnerix.SSO.Client.Exceptions.SSO;
using Dalnerix.SSO.Client.Utils;
using Newtonsoft.Json;


namespace Dalnerix.SSO.Client.Communication.Responses.SSO
{
    /// <summary> Represents an ALT received in a logon response. </summary>
    [Obfuscation(Exclude = true)]
    public class AutoLogonToken
    {
        /// <summary>
        /// Version and PackedValue are excluded from the encrypted JSON. Version travels as a
        /// 2-byte prefix, and PackedValue is the whole token.
        /// </summary>
        [JsonIgnore]
        public ushort Version { get; private set; }

        [JsonProperty]
        public string Alt { get; private set; }

        [JsonProperty]
        public string Credentials { get; private set; }

        [JsonProperty]
        public string Salt { get; private set; }

        [JsonIgnore]
        public string PackedValue { get; private set; }

        public AutoLogonToken()
        {
        }

        public AutoLogonToken(ushort version, string alt, string credentials, string salt)
        {
            Version = version;
            Alt = alt;
            Credentials = credentials;
            Salt = salt;
        }

        public AutoLogonToken(ushort version, string alt, string credentials, string salt, string packedValue) : this(version, alt, credentials, salt)
        {
            PackedValue = packedValue;
        }

        public override string ToString()
        {
            // Returns the Base64 packed form, which is null for tokens built without a packed
            // value.
            return PackedValue;
        }

        /// <summary> Verifies if the login and password is correct. </summary>
        /// <param name = "username"> The user login. </param>
        /// <param name = "password"> The user password. </param>
        /// <returns> "True" if the credentials are correct, "False" if the credentials are incorrect. </returns>
        public bool Verify(string username, char[] password)
        {
            // Only version 1 credentials can be checked, because the credentials derivation is
            // tied to it.
            if (Version != 1)
            {
                throw new SSOUnexpectedErrorException("Unknown ALT version.");
            }
            // Recomputes the credentials from the login, password and stored salt, then compares
            // the Base64 strings.
            return Convert.ToBase64String(CryptoUtils.GenerateCredentials(username.ToCharArray(), password, Convert.FromBase64String(Salt))) == Credentials;
        }
    }


    /// <summary> Created from CertDescriptions collection, for protecting and evaluating ALT tokens </summary>
    internal class AutoLogonTokenFactory
    {
        private readonly IEnumerable<CertDescription> _collection;

        public AutoLogonTokenFactory(IEnumerable<CertDescription> collection)
        {
            _collection = collection;
        }

        /// <summary>
        /// Expects Base64 of a 2-byte version, in machine byte order, followed by the ciphertext.
        /// The certificates are held only for the length of the call.
        /// </summary>
        public AutoLogonToken CreateAutoLogonToken(string packedValue)
        {
            using (var keeper = new X509CertificateKeeper(_collection))
            {
                byte[] packedValueBytes = Convert.FromBase64String(packedValue);
                // BitConverter uses machine byte order, so on little-endian machines the bytes 01
                // 00 read as version 1.
                ushort version = BitConverter.ToUInt16(packedValueBytes, 0);
                byte[] serializedAlt = CryptoUtils.Decrypt(packedValueBytes.Skip(2).ToArray(), keeper.CertCollection);
                AutoLogonToken decryptedAlt = JsonConvert.DeserializeObject<AutoLogonToken>(Encoding.UTF8.GetString(serializedAlt));
                // The version comes from the prefix, not the JSON, and the packed input string is
                // kept unchanged.
                return new AutoLogonToken(version, decryptedAlt.Alt, decryptedAlt.Credentials, decryptedAlt.Salt, packedValue);
            }
        }

        /// <summary> Creates a new packed ALT from the specified values. </summary>
        /// <param name = "alt"> The ALT value. </param>
        /// <param name = "credentials"> The Base64 encoded credentials. </param>
        /// <param name = "salt"> The Base64 encoded salt. </param>
        public AutoLogonToken CreateAutoLogonToken(string alt, string credentials, string salt)
        {
            using (var keeper = new X509CertificateKeeper(_collection))
            {
                // Version is JsonIgnore, so only alt, credentials and salt are encrypted.
                string tmpSerializedAlt = JsonConvert.SerializeObject(new AutoLogonToken(1, alt, credentials, salt));
                byte[] encryptedAlt = CryptoUtils.Encrypt(Encoding.UTF8.GetBytes(tmpSerializedAlt), keeper.CertCollection);
                // Puts the 2-byte version in front of the ciphertext. For example, 01 00 followed
                // by N bytes gives N+2 bytes before Base64.
                encryptedAlt = BitConverter.GetBytes((ushort)1).Concat(encryptedAlt).ToArray();
                return new AutoLogonToken(1, alt, credentials, salt, Convert.ToBase64String(encryptedAlt));
            }
        }

        /// <summary> Create a new ALT from user login and password. </summary>
        /// <param name = "userPassword"> The user password. </param>
        /// <param name = "userLogin"> The user login. </param>
        /// <param name = "alt"> The ALT value. </param>
        /// <returns> The ALT. </returns>
        public AutoLogonToken CreateAutoLogonToken(char[] userPassword, string userLogin, string alt)
        {
            // A new 20-byte random salt is used, so tokens from the same login and password never
            // match.
            byte[] salt = CryptoUtils.GenerateSalt(20);
            string saltString = Convert.ToBase64String(salt);
            string credentials = Convert.ToBase64String(CryptoUtils.GenerateCredentials(userLogin.ToCharArray(), userPassword, salt));
            return CreateAutoLogonToken(alt, credentials, saltString);
        }
    }
}
