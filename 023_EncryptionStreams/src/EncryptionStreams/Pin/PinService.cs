/*
 * Handles a user's app-lock PIN against the profiles store: VerifyPin checks a PIN and on success
 * sets IsPinChangeEnabled on the logged-user context, which SetPin requires and DisablePinChange
 * clears. PINs are hashed with PinHasher using a salt that SecurityDataHelper.GenerateSalt builds
 * from the user id and SSO user hash. GetAppLockSettings reads the profile settings and overrides
 * IsPinSet with a flag stored encrypted and salted.
 */
using System;
using EncryptionStreams.Crypt;
using EncryptionStreams.Messages;
using CoreStructure.ApiContracts.ApiRequests.Settings;
using CoreStructure.ApiContracts.ApiResponses.Settings;
using CoreStructure.HighLevel.Exceptions.Pin;
using Helpers;
using NLog;
using Profiles;
using Profiles.Helpers;
using Profiles.Interfaces;

namespace EncryptionStreams.Pin {
    public class PinService : IPinService {
        private readonly IIB24Profiles _profiles;
        private readonly ILoggedUserContext _userContext;

        private readonly ILogger _logger;

        public PinService(
            IIB24Profiles iB24Profiles,
            ILoggedUserContext loggedUserContext,
            ILogger logger) {
            _profiles = iB24Profiles;
            _userContext = loggedUserContext;

            _logger = logger;
        }

        /// <summary>
        /// Sets a PIN code on profiles or removes it.
        /// </summary>
        /// <remarks>PIN changes are allowed only after successful validation.
        /// When new PIN is specified the InactivityTime also should be specified.
        /// </remarks>
        /// <param name="setPinRequest">PIN and autoLock data to be set</param>
        /// <exception cref="PinSetNotAllowedException" />
        /// <exception cref="MissingInactivityTimeException" />
        /// <exception cref="PinServiceAccessErrorException" />
        public void SetPin(SetPinRequest setPinRequest) {
            // Only a successful VerifyPin opens this gate; SetPin does not clear it, so several
            // changes can follow one verification until DisablePinChange.
            if (!_userContext.IsPinChangeEnabled) {
                throw new PinSetNotAllowedException();
            }

            // An empty or null NewPin means removal: the request goes to profiles unhashed and no
            // InactivityTime is required.
            bool isPinRemoved = String.IsNullOrEmpty(setPinRequest.NewPin);
            if (!isPinRemoved) {
                if (!setPinRequest.InactivityTime.HasValue) {
                    throw new MissingInactivityTimeException();
                }

                // Replaces NewPin in the caller's request object with its hash, so the request is
                // changed after the call.
                SetPinCode(setPinRequest);
            }

            SetAppLockSettings(setPinRequest);

            if (isPinRemoved) {
                _logger.Info(
                   MessageStrings.GetText12(),
                   MessageStrings.GetText13());
            }
        }

        /// <summary>
        /// Checks a PIN code using profiles.
        /// </summary>
        /// <remarks>PIN changes are allowed only after successful validation.</remarks>
        /// <param name="pin">PIN code</param>
        /// <exception cref="PinNotSetException" />
        /// <exception cref="IncorrectCurrentPinException" />
        /// <exception cref="MissingCurrentPinException" />
        /// <exception cref="PinServiceAccessErrorException" />
        public void VerifyPin(string pin) {
            if (String.IsNullOrEmpty(pin)) {
                throw new MissingCurrentPinException();
            }

            // The PIN is hashed first, but a missing stored PIN throws PinNotSetException before
            // any comparison, leaving the attempt counter untouched.
            var hashedPin = HashPin(pin);

            var expectedPin = GetPin();

            var isCorrectPin = IsCorrectPin(hashedPin, expectedPin);
            // The Base64 hash strings are compared; a mismatch lowers the remaining attempts
            // before throwing.
            if (!isCorrectPin) {
                _profiles.DecreaseRemainingAttempts(_userContext.UserId);
                throw new IncorrectCurrentPinException();
            }

            // On success, change is enabled first, then attempts are reset for this user id.
            _userContext.IsPinChangeEnabled = true;
            _profiles.ResetRemainingAttempts(_userContext.UserId);
        }

        /// <summary>
        /// Gets settings related with AA PIN.
        /// </summary>
        /// <returns>AA PIN Settings info</returns>
        /// <exception cref="PinServiceAccessErrorException"></exception>
        /// <exception cref="CorruptedPinFlagException"></exception>
        public AppLockSettings GetAppLockSettings() {
            // A missing flag is logged with the user id and treated as corruption.
            var encIsPinSet = GetPinFlag();
            if (String.IsNullOrEmpty(encIsPinSet)) {
                _logger.Error(MessageStrings.GetText14(), MessageStrings.GetText15(),
                    _userContext.UserId);
                throw new CorruptedPinFlagException();
            }

            // Decoding order: decrypt, replace every occurrence of the per-user salt, then parse
            // what remains as a boolean; the result overrides IsPinSet from the profile settings.
            string decIsPinSetSalt = DecryptPinFlag(encIsPinSet);
            string decIsPinSet = RemoveSaltFromDecryptedPinFlag(decIsPinSetSalt);
            bool isPinSet = GetDecryptedPinFlag(decIsPinSet);
            
            var settings = _profiles.GetAppLockSettings(_userContext.UserId);
            settings.IsPinSet = isPinSet;

            return settings;
        }

        /// <summary>
        /// Disable PIN change so it's impossible to call <see cref="SetPin"/> till next PIN verification
        /// </summary>
        public void DisablePinChange() {
            _userContext.IsPinChangeEnabled = false;
        }

        private void SetAppLockSettings(
            SetPinRequest setPinRequest) {
            // Sends the whole request, with NewPin already hashed or empty, together with the SSO
            // user hash.
            _profiles.SetPin(_userContext.UserId, _userContext.SSOUserHash, setPinRequest);
        }

        private void SetPinCode(SetPinRequest setPinRequest) {
            var salt = SecurityDataHelper.GenerateSalt(_userContext.UserId.ToString(), _userContext.SSOUserHash);

            setPinRequest.NewPin = PinHasher.HashPin(setPinRequest.NewPin, salt);
        }

        /// <summary>
        /// Uses the same salt as SetPinCode, so a PIN verified here hashes to the stored value as
        /// long as the user id and SSO user hash are unchanged.
        /// </summary>
        private string HashPin(string pin) {
            var salt = SecurityDataHelper.GenerateSalt(_userContext.UserId.ToString(), _userContext.SSOUserHash);

            return PinHasher.HashPin(pin, salt);
        }

        private string GetPin() {
            var storedPin = _profiles.GetPin(_userContext.UserId);

            if (String.IsNullOrEmpty(storedPin)) {
                throw new PinNotSetException();
            }

            return storedPin;
        }

        private bool IsCorrectPin(string hashedPin, string expectedPin) {
            return hashedPin == expectedPin;
        }

        private string GetPinFlag() {
            return _profiles.GetIsPinSetFlag(_userContext.UserId);
        }

        private string DecryptPinFlag(string val) {
            return new string(IB24Profiles.Decrypt(val));
        }

        private string RemoveSaltFromDecryptedPinFlag(string val) {
            string salt = SecurityDataHelper.GenerateSalt(_userContext.UserId.ToString(), _userContext.SSOUserHash);
            return val.Replace(salt, MessageStrings.GetText16());
        }

        /// <summary>
        /// Boolean.TryParse accepts True or False in any case with surrounding whitespace; anything
        /// else raises CorruptedPinFlagException.
        /// </summary>
        private bool GetDecryptedPinFlag(string val) {
            bool pinFlag;
            var isBool = Boolean.TryParse(val, out pinFlag);

            if (isBool)
                return pinFlag;
            else
                throw new CorruptedPinFlagException();
        }
    }
}
