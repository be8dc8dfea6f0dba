/*
 * Keeps credential pairs in the local database, encrypted, and serves them from an in-memory
 * dictionary keyed by row id. The dictionary is filled lazily on first use or by
 * LoadAllCredentials. Each save or delete writes to the database first and then updates the
 * dictionary, all under one lock. Each entry is stored as user name then password, written as
 * length-prefixed strings through a Triple DES stream with the configured key and IV.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using BackupManagement.SourceAccess;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using SynchDb.DomainReposities.SecretCredentials;

namespace CoreStructure.FunctionalSubsystems.CredentialsStore
{
    /// <summary>
    /// Logins and passwords of database servers and network locations, kept in the local database's
    /// Credentials table encrypted with Triple DES under the configured key; the index of an entry is
    /// its row id. Entries are read from the database once and then served from memory.
    /// </summary>
    public class CredentialsStore : ICredentialsStore
    {
        private readonly ICredentialStoreEncryptionConfiguration _encryption;
        private readonly ICredentialsRepository _repository;
        private readonly IDbOptionsProvider _optionsProvider;
        private readonly object _lock = new object();
        /// <summary>
        /// Null until first loaded, so the members read it only through Loaded.
        /// </summary>
        private Dictionary<int, Credentials> _credentials;

        public CredentialsStore(ICredentialStoreEncryptionConfiguration encryption, ICredentialsRepository repository, IDbOptionsProvider optionsProvider)
        {
            _encryption = encryption;
            _repository = repository;
            _optionsProvider = optionsProvider;
        }

        public void LoadAllCredentials()
        {
            // Replaces the whole cache with the decrypted rows; ToDictionary throws if two rows
            // share an id.
            lock (_lock)
                _credentials = _repository.GetAllCredentials(_optionsProvider.CreateOptions()).ToDictionary(data => (int)data.Id, data => Decrypt(data.Credentials));
        }

        public int SaveCredential(Credentials credentials)
        {
            lock (_lock)
            {
                var index = (int)_repository.InsertCredentials(_optionsProvider.CreateOptions(), new CredentialsData(Encrypt(credentials))).Id;
                // If the cache was still empty, Loaded first reads the new row back from the
                // database, and this line then sets the same entry again.
                Loaded()[index] = credentials;
                return index;
            }
        }

        public void SaveCredential(Credentials credentials, int idx)
        {
            lock (_lock)
            {
                _repository.UpdateCredentials(_optionsProvider.CreateOptions(), new CredentialsData(idx, Encrypt(credentials)));
                Loaded()[idx] = credentials;
            }
        }

        public Credentials TryFindCredentials(int idx)
        {
            lock (_lock)
                return Loaded().TryGetValue(idx, out var credentials) ? credentials : null;
        }

        public ICollection<Credentials> GetAllCredentials()
        {
            // Returns a copy, so callers can iterate it outside the lock.
            lock (_lock)
                return Loaded().Values.ToList();
        }

        public void DeleteCredentials(int idx)
        {
            lock (_lock)
            {
                // A delete needs only the id, so no encrypted payload is passed.
                _repository.DeleteCredentials(_optionsProvider.CreateOptions(), new CredentialsData(idx, null));
                Loaded().Remove(idx);
            }
        }

        /// <summary>
        /// Callers already hold _lock, and LoadAllCredentials takes it again, which Monitor allows
        /// on the same thread.
        /// </summary>
        private Dictionary<int, Credentials> Loaded()
        {
            if (_credentials == null)
                LoadAllCredentials();
            return _credentials;
        }

        private byte[] Encrypt(Credentials credentials)
        {
            using (var tdes = new TripleDESCryptoServiceProvider { IV = _encryption.IV, Key = _encryption.Key })
            using (var memory = new MemoryStream())
            {
                // Disposing the writer disposes the CryptoStream, which writes the final padded
                // block, so ToArray must come after this block; MemoryStream still allows ToArray
                // once closed.
                using (var writer = new BinaryWriter(new CryptoStream(memory, tdes.CreateEncryptor(), CryptoStreamMode.Write)))
                {
                    // Null fields are written as empty strings, so Decrypt returns them as empty,
                    // not null.
                    writer.Write(credentials.User ?? string.Empty);
                    writer.Write(credentials.Password ?? string.Empty);
                }
                return memory.ToArray();
            }
        }

        private Credentials Decrypt(byte[] stored)
        {
            using (var tdes = new TripleDESCryptoServiceProvider { IV = _encryption.IV, Key = _encryption.Key })
            using (var reader = new BinaryReader(new CryptoStream(new MemoryStream(stored), tdes.CreateDecryptor(), CryptoStreamMode.Read)))
                return new OrdinaryCredentials(reader.ReadString(), reader.ReadString());
        }
    }
}
