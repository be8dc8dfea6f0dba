/*
 * Wraps a remote single sign-on service for COM and .NET callers, turning its replies into a
 * request id (rid), a session (tgt plus userhash) or a packed auto-logon token. A constructor must
 * run InitClient first, and many operations then call AssertInitialized before sending anything.
 * Calls that need client certificates build a fresh X509CertificateKeeper from _clientCerts for
 * that one request and dispose it afterwards. Tokens are packed and unpacked through
 * _tokenFactory, and work inside ByPassExceptions goes through _exRecorder, whose last code and
 * message GetLastErrorCode and GetLastErrorMessage read. The short forms such as Authenticate call
 * InitAuthentication for a fresh rid and then the matching Ex method.
 */
using Dalnerix.SSO.Client.Communication;
using Dalnerix.SSO.Client.Communication.Converters;
using Dalnerix.SSO.Client.Communication.Responses.SSO;
using Dalnerix.SSO.Client.Exceptions.SSO;
using Dalnerix.SSO.Client.Properties;
using Dalnerix.SSO.Client.Utils;
using Newtonsoft.Json;
using RestSharp;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Method = Dalnerix.SSO.Client.Communication.Method;

namespace Dalnerix.SSO.Client
{
    /// <summary>
    /// The fixed Guid together with ComVisible gives COM clients a stable class id for this type.
    /// </summary>
    [Guid("E2F6EB72-0739-45A6-AC17-A50DA4AC0E14")]
    [ComVisible(true)]
    public class SSOClient : ISSOClient
    {
        /// <summary>
        /// Static, so every SSOClient instance shares this logger; InitTrace replaces it for all of
        /// them at once.
        /// </summary>
        private static ILog _clientLog = LogManager.GetLogger(typeof(SSOClient));

        /// <summary>
        /// Becomes true only as the last step of InitClient, after the token factory exists.
        /// </summary>
        private bool _isInitialized = false;
        /// <summary>
        /// Holds the Base, SecuredBase, PublicAuthBase and PublicBase URIs built in InitClient;
        /// each request below picks one of these as its root.
        /// </summary>
        private SSOAddresses _addresses;

        /// <summary>
        /// Created before anything else in InitClient, because InitClient itself runs its steps
        /// through ByPassExceptions.
        /// </summary>
        private ExceptionRecorder<SSOClientException, SSOUnexpectedErrorException> _exRecorder;

        /// <summary>
        /// Sent as the lang parameter of the get-rid request in InitAuthentication.
        /// </summary>
        private string _langugage = "pl";

        /// <summary>
        /// Raw certificate bytes and passwords; they become X509 objects only while an
        /// X509CertificateKeeper is alive.
        /// </summary>
        private readonly List<CertDescription> _clientCerts = new List<CertDescription>();

        /// <summary>
        /// Packs and unpacks auto-logon tokens; it is handed the _clientCerts list object itself,
        /// so certificates added later are in the list it holds.
        /// </summary>
        private AutoLogonTokenFactory _tokenFactory;

        /// <summary>
        /// Rooted at PublicAuthBase and used for the pre-login and token-login requests.
        /// </summary>
        private IRestExecutor _restExector;
        /// <summary>
        /// Rooted at Base and used only by GetAddressingService.
        /// </summary>
        private IRestExecutor _baseRestExector;

        private SSORequestsFactory _requestsFactory;

        /// <summary>
        /// Carries the three values read from the login response out of AuthenticateExInternal.
        /// </summary>
        private class AuthenticationResult
        {
            public string Tgt { get; private set; }
            public string Alt { get; private set; }
            public string UserHash { get; private set; }

            public AuthenticationResult(string tgt, string alt, string userHash)
            {
                Tgt = tgt;
                Alt = alt;
                UserHash = userHash;
            }
        }

        /// <summary>
        /// Passes empty addresses, and through InitClient's default parameter selects the
        /// production environment.
        /// </summary>
        public SSOClient()
        {
            InitClient(string.Empty, string.Empty);
        }

        public SSOClient(string ssoAddres, string ssoAppsaddres)
        {
            InitClient(ssoAddres, ssoAppsaddres);
        }

        /// <summary>
        /// Same as the default constructor except that the caller chooses the environment.
        /// </summary>
        public SSOClient(bool isProductionEnvironment) {
            InitClient(string.Empty, string.Empty, isProductionEnvironment);
        }

        public void SetLanguage(string lang)
        {
            // The value is not checked; it takes effect on the next InitAuthentication call.
            _exRecorder.ByPassExceptions(() =>
            {
                _clientLog.InfoFormat("SetLanguage [ lang = {0} ]", lang);
                _langugage = lang;
            });
        }

        public void AddRawAppCertificate(byte[] certFile, char[] password)
        {
            _exRecorder.ByPassExceptions(() =>
            {
                _clientLog.InfoFormat("AddAppCertificate [ len = {0} ]", certFile.Length);
                AssertInitialized();
                try
                {
                    // The new entry is added first so that the validation below loads it together
                    // with every earlier certificate.
                    var certDescription = new CertDescription(certFile, StringUtils.CreateSecureString(password));
                    _clientCerts.Add(certDescription);

                    try
                    {
                        // it's just a validator - to threw exception on wrong cert
                        using (new X509CertificateKeeper(_clientCerts))
                        { }
                    }
                    catch
                    {
                        // Removing the entry before rethrowing keeps _clientCerts loadable; for
                        // example, adding the same PFX twice fails the duplicate check in the
                        // keeper and the second copy is dropped again.
                        _clientCerts.Remove(certDescription);
                        throw;
                    }
                }
                catch (CryptographicException ex)
                {
                    _clientLog.Error(ex);
                    
                    // A CryptographicException becomes a configuration error with the
                    // certificate-password message.
                    throw new CertificateConfigurationException(Resource.CertificatePasswordException);
                }
            });
        }

		/// <summary>
		/// Integer addresses let COM callers pass unmanaged buffers; each step runs in its own
		/// ByPassExceptions call before the shared AddRawAppCertificate path.
		/// </summary>
		public void AddRawAppCertificateMem(int certFilePtr, int certLength, int passwordPtr)
        {
            _clientLog.InfoFormat("AddRawAppCertificateMem [ certFilePtr = {0}, certLength = {1}, passwordPtr = {2} ]", certFilePtr, certLength, passwordPtr);
            var certFile = _exRecorder.ByPassExceptions(() =>
            {
                byte[] cf = new byte[certLength];
                var certFilePtrLocal = new IntPtr(certFilePtr);
                // Copies exactly certLength bytes, one Marshal.ReadByte per offset from the base
                // address.
                for (int i = 0; i < certLength; i++) cf[i] = Marshal.ReadByte(certFilePtrLocal, i);
                return cf;
            });
            var password = _exRecorder.ByPassExceptions(() => StringUtils.ReadCharArray(passwordPtr));
            AddRawAppCertificate(certFile, password);
        }

        public void AddAppCertificate(string filePath, char[] password)
        {
            _clientLog.InfoFormat("AddAppCertificate [ filePath = {0} ]", filePath);
            // The file is read whole and then handled exactly like a raw certificate.
            var certFile = _exRecorder.ByPassExceptions(() =>
            {
                AssertInitialized();
                return File.ReadAllBytes(filePath);
            });
            AddRawAppCertificate(certFile, password);
        }

        public string InitAuthentication()
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                _clientLog.InfoFormat("InitAuthentication");
                AssertInitialized();

                // The certificates are loaded for this one call and reset when the using block
                // ends.
                using (var certKeeper = new X509CertificateKeeper(_clientCerts))
                {
                    var response = HTTPConnector.RequestSSO(
                        new HTTPInvocationSignature(
                            Method.Post,
                            new Uri(_addresses.SecuredBase, "secured/get-rid"),
                            new HTTPParameter("lang", _langugage)),
                            certKeeper.CertCollection);

                    // A reply without a rid is treated as an unexpected error instead of returning
                    // null.
                    if (!response.Parameters.ContainsKey("rid"))
					{
						throw new SSOUnexpectedErrorException("Rid is not present.");
					}
					_clientLog.InfoFormat("InitAuthentication OK");
					// The rid value is logged only at debug level.
					_clientLog.DebugFormat("InitAuthentication [Rid={0}]", response.Parameters["rid"]);
					return response.Parameters["rid"];
                }
            });
        }

        /// <summary>
        /// Serializes the IAuthResult returned by Authenticate, so this also fetches a fresh rid
        /// first.
        /// </summary>
        public string AuthenticateJSON(string username, char[] password, string machineSid)
        {
            return JsonConvert.SerializeObject(Authenticate(username, password, machineSid));
        }

        public string AuthenticateJSONMem(string username, int passwordPtr, string machineSid)
        {
            _clientLog.InfoFormat("AuthenticateJSONMem [ username = {0}, passwordPtr = {1} ]", username, passwordPtr);
            // The password is read from unmanaged memory here and then handed to the managed JSON
            // path.
            var password = _exRecorder.ByPassExceptions(() => StringUtils.ReadCharArray(passwordPtr));
            return AuthenticateJSON(username, password, machineSid);
        }

        /// <summary>
        /// Shared by AuthenticateEx and AuthenticateNoEncryption; the caller's rid from
        /// InitAuthentication travels with the credentials.
        /// </summary>
        private AuthenticationResult AuthenticateExInternal(string initValue, string username, char[] password, string machineSid)
        {
            _clientLog.InfoFormat("AuthenticateEx [ initValue = {0} ]", initValue);
            AssertInitialized();

            // This login request passes null instead of a certificate collection.
            var response = HTTPConnector.RequestSSO(
                new HTTPInvocationSignature(
                    Method.Post,
                    new Uri(this._addresses.Base, "login"),
                    new HTTPParameter("rid", initValue),
                    new HTTPParameter("e-mail", username, true),
                    new HTTPParameter("devId", machineSid),
                    new HTTPParameter("password", Encoding.UTF8.GetBytes(password), true),
                    new HTTPParameter("type", "user")),
                    null);

            // The tgt and userhash values are read through the response indexer, while alt is
            // checked first and becomes an empty string when absent.
            string tgt = response["tgt"];
            var alt = response.Parameters.ContainsKey("alt") ? response["alt"] : string.Empty;
            string userhash = response["userhash"];

            return new AuthenticationResult(tgt, alt, userhash);
        }

        #region v1.1

        public IAuthResult AuthenticateEx(string initValue, string username, char[] password, string machineSid)
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                var internalAuthResult = AuthenticateExInternal(initValue, username, password, machineSid);

                // Packs the password, username and returned alt into one auto-logon token, so the
                // caller receives PackedValue rather than the bare alt.
                var token = _tokenFactory.CreateAutoLogonToken(password, username, internalAuthResult.Alt);

                // The rid used for login is kept in the session parameters next to tgt and
                // userhash.
                return new AuthResult(token.PackedValue,
                                      new SSOSessionParameters(internalAuthResult.Tgt, internalAuthResult.UserHash,
                                                               initValue));
            });
        }

        public IAuthResult AuthenticateNoEncryption(string initValue, string username, char[] password,
                                                    string machineSid)
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                var internalAuthResult = AuthenticateExInternal(initValue, username, password, machineSid);

                // Returns the server's alt exactly as received, without going through
                // _tokenFactory.
                return new AuthResult(internalAuthResult.Alt,
                                      new SSOSessionParameters(internalAuthResult.Tgt, internalAuthResult.UserHash,
                                                               initValue));
            });
        }

        public string AuthenticateExJSON(string initValue, string username, char[] password, string machineSid)
        {
            return JsonConvert.SerializeObject(AuthenticateEx(initValue, username, password, machineSid));
        }

        #endregion v1.1

        public IAuthResult Authenticate(string username, char[] password, string machineSid)
        {
            // Each call asks the server for a new rid before logging in.
            var initValue = InitAuthentication();

            return AuthenticateEx(initValue, username, password, machineSid);
        }

        #region v1.1

        public string PreAuthenticateFromTokenEx(string initValue, string username, string autoLogonToken,
                                                 string machineSid)
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                _clientLog.InfoFormat("PreAuthenticateFromTokenEx [initValue = {0}]", initValue);
                AssertInitialized();

                // Unpacks the caller's packed token to recover its alt, credentials and salt.
                var token = _tokenFactory.CreateAutoLogonToken(autoLogonToken);
                // An empty alt means the packed token holds nothing the server could check, so it
                // is reported as bad credentials.
                if (string.IsNullOrWhiteSpace(token.Alt))
                {
                    throw new InvalidCredentialsException();
                }

                var request = _requestsFactory.CreateGetPreLoginAltRequest(initValue, token.Alt, machineSid);

                var newToken = _restExector.Execute<AutoLogonToken>(request);

                if (string.IsNullOrWhiteSpace(newToken.Alt))
                {
                    throw new SSOUnexpectedErrorException("Alt is not present");
                }

                // The new alt from the server is repacked with the old token's credentials and
                // salt, so later local checks keep working.
                var newAltToken = _tokenFactory.CreateAutoLogonToken(newToken.Alt, token.Credentials, token.Salt);

                return newAltToken.PackedValue;
            });
        }

        /// <summary>
        /// Runs outside _exRecorder and without AssertInitialized, using the Base-rooted executor.
        /// </summary>
        public IList<AddresingService> GetAddressingService(string serviceName)
        {
            var request = _requestsFactory.CreateGetAddressingServiceRequest(serviceName);
            
            var response = _baseRestExector.Execute(request);

            // The converter is given serviceName along with the JSON content.
            return JsonConvert.DeserializeObject<IList<AddresingService>>(response.Content,
                new AddresingServiceConverter(serviceName));
        }

        public AddresingServiceses GetAddresses(VersionInfo versionInfo, Uri addressingService)
        {
            // A new executor is built for each call, rooted at the address the caller supplies.
            var addressingServiceRestExecutor = new RestExecutor<SSOResponseValidator>(addressingService);
            
            var versionInfoAsString = JsonConvert.SerializeObject(versionInfo);

            var request = new RestRequest(RestSharp.Method.POST);
            // The VersionInfo JSON is sent as the raw request body.
            request.AddParameter("application/json", versionInfoAsString, ParameterType.RequestBody);

            var response = addressingServiceRestExecutor.Execute(request);
            
            return JsonConvert.DeserializeObject<AddresingServiceses>(response.Content);
        }

        public string PreAuthenticateFromTokenNoEncryption(string initValue, string autoLogonToken, string machineSid)
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                _clientLog.InfoFormat("PreAuthenticateFromTokenEx [initValue = {0}]", initValue);
                AssertInitialized();

                // Unlike PreAuthenticateFromTokenEx, the token is sent as given and the new alt is
                // returned unpacked.
                return PreAuthenticateFromTokenInternal(initValue, autoLogonToken, machineSid).Alt;
            });
        }

        private AutoLogonToken PreAuthenticateFromTokenInternal(string initValue, string autoLogonToken,
                                                                string machineSid)
        {
            // A null, empty or whitespace-only token is rejected before any request is made.
            if (string.IsNullOrWhiteSpace(autoLogonToken))
            {
                throw new InvalidCredentialsException();
            }

            var request = _requestsFactory.CreateGetPreLoginAltRequest(initValue, autoLogonToken, machineSid);

            var newToken = _restExector.Execute<AutoLogonToken>(request);

            if (string.IsNullOrWhiteSpace(newToken.Alt))
            {
                throw new SSOUnexpectedErrorException("Alt is not present");
            }

            return newToken;
        }
        #endregion v1.1

        public string PreAuthenticateFromToken(string username, string autoLogonToken, string machineSid)
        {
            // Fetches a fresh rid and delegates to the packed-token variant.
            var initValue = InitAuthentication();

            return PreAuthenticateFromTokenEx(initValue, username, autoLogonToken, machineSid);
        }

        #region v1.1
        public IAuthResult AuthenticateFromToken(string oldAutoLogonToken, string autoLoginToken, string machineSid)
        {
            // Fetches a fresh rid and delegates to AuthenticateFromTokenEx.
            var initValue = InitAuthentication();

            return AuthenticateFromTokenEx(initValue, oldAutoLogonToken, autoLoginToken, machineSid);
        }

        public string AuthenticateFromTokenJSON(string oldAutologonToken, string autoLoginToken, string machineSid)
        {
            var initValue = InitAuthentication();

            return AuthenticateFromTokenExJSON(initValue, oldAutologonToken, autoLoginToken, machineSid);
        }

        public string AuthenticateFromTokenExJSON(string initValue, string oldAutologonToken, string autologonToken,
                                                  string machineSid)
        {
            // Runs before the wrapper below; AuthenticateFromTokenEx uses its own ByPassExceptions
            // call.
            var authResult = AuthenticateFromTokenEx(initValue, oldAutologonToken, autologonToken, machineSid);

            return _exRecorder.ByPassExceptions(() =>
            {
                return authResult.ToString();
            });
        }

        public IAuthResult AuthenticateFromTokenNoEncryption(string initValue, string oldAutologonToken, string autologonToken, string machineSid)
        {

            return _exRecorder.ByPassExceptions(() =>
            {
                var ssoSession = AuthenticateFromTokenInternal(initValue, oldAutologonToken, autologonToken, machineSid);
                
                // The caller's token string is returned unchanged; only tgt and userhash come from
                // the server.
                return new AuthResult(
                    autologonToken, 
                    new SSOSessionParameters(ssoSession.Tgt, ssoSession.UserHash, initValue)
                );
            });
        }

        private SSOSession AuthenticateFromTokenInternal(string initValue, string oldAutologonToken, string autologonToken, string machineSid)
        {
            // Sends both the old and the new alt with the rid and machine id, and marks the client
            // type as DESKTOP.
            var request = _requestsFactory.CreateGetLoginAltRequest(oldAutologonToken, autologonToken, initValue,
                                                                    machineSid, "DESKTOP");

            var sessionRespons = _restExector.Execute<SSOSession>(request);

            // Both tgt and userhash must be non-blank, otherwise the session cannot be used and an
            // unexpected error is raised.
            if (string.IsNullOrWhiteSpace(sessionRespons.Tgt))
            {
                throw new SSOUnexpectedErrorException("Tgt is not present");
            }

            if (string.IsNullOrWhiteSpace(sessionRespons.UserHash))
            {
                throw new SSOUnexpectedErrorException("UserHash is not present");
            }
            
            return sessionRespons;
        }

        public IAuthResult AuthenticateFromTokenEx(string initValue, string oldAutologonToken, string autologonToken,
                                                   string machineSid)
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                // Both packed tokens are unpacked so that only their bare alt values go to the
                // server.
                var oldToken = _tokenFactory.CreateAutoLogonToken(oldAutologonToken);
                var token = _tokenFactory.CreateAutoLogonToken(autologonToken);

                var internalAuthResult = AuthenticateFromTokenInternal(initValue, oldToken.Alt, token.Alt, machineSid);
                
                // Repacks the new token's own alt, credentials and salt to produce the PackedValue
                // returned to the caller.
                token = _tokenFactory.CreateAutoLogonToken(token.Alt, token.Credentials, token.Salt);
                return new AuthResult(token.PackedValue,
                                      new SSOSessionParameters(internalAuthResult.Tgt, internalAuthResult.UserHash,
                                                               initValue));
            });
        }

        #endregion v1.1

        public bool AuthenticateLocally(string username, char[] password, string autoLogonToken)
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                _clientLog.InfoFormat("AuthenticateLocally [username = {0}]", username);
                AssertInitialized();

                // Checks the username and password against the packed token alone; no request is
                // sent.
                var token = _tokenFactory.CreateAutoLogonToken(autoLogonToken);

                return token.Verify(username, password);
            });
        }

        public void KillSession(ISSOSessionParameters sessionParameters)
        {
            _exRecorder.ByPassExceptions(
                () =>
                {
                    _clientLog.InfoFormat("KillSession");

                    AssertInitialized();

                    // Sends only the tgt to logout, without client certificates, and ignores the
                    // reply.
                    HTTPConnector.RequestSSO(
                        new HTTPInvocationSignature(
                            Method.Post,
                            new Uri(_addresses.Base, "logout"),
                            new HTTPParameter("tgt", sessionParameters.Tgt)),
                            null);
                });
        }

        public void KillSessionJSON(string jsonSessionParameters)
        {
            // The JSON must deserialize into SSOSessionParameters before the shared KillSession
            // path runs.
            var sessionParameters = _exRecorder.ByPassExceptions(() =>
            {
                AssertInitialized();

                return JsonConvert.DeserializeObject<SSOSessionParameters>(jsonSessionParameters);
            });

            KillSession(sessionParameters);
        }

        /// <summary>
        /// Pobiera informacje na temat modułu SSO.
        /// </summary>
        public string GetVersion()
        {
            // This is the same assembly version that InitClient writes to the log.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public string GetRedirectionUrl(ISSOSessionParameters sessionParameters, string redirectUrl)
        {
            // Gets a new rid for each redirection instead of reusing the one stored in the session
            // parameters.
            var initValue = InitAuthentication();
            
            return GetRedirectionUrlEx(initValue, sessionParameters, redirectUrl);
        }

        public string GetRedirectionUrlJSON(string packedSessionParameters, string redirectUrl)
        {
            var sessionParameters = _exRecorder.ByPassExceptions(() =>
            {
                AssertInitialized();

                return JsonConvert.DeserializeObject<SSOSessionParameters>(packedSessionParameters);
            });

            return GetRedirectionUrl(sessionParameters, redirectUrl);
        }

        /// <summary>
        /// Does not call AssertInitialized; the certificate-bearing request is the only check.
        /// </summary>
        public string GetRedirectionUrlEx(string initValue, ISSOSessionParameters sessionParameters, string redirectUrl)
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                using (var certKeeper = new X509CertificateKeeper(_clientCerts))
                {
                    return
                        HTTPConnector.RequestSSO(
                            new HTTPInvocationSignature(
                                Method.Post,
                                new Uri(_addresses.SecuredBase, "secured/get-gtw"),
                                new HTTPParameter("rid", initValue),
                                new HTTPParameter("tgt", sessionParameters.Tgt),
                                new HTTPParameter("redirect_url", redirectUrl, true)),
                            certKeeper.CertCollection)["redirect_url"];
                }
            });
        }
        
        public string CreateForkToken(ISSOSessionParameters sessionParameters, string applicationTag)
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                // Goes to PublicAuthBase without client certificates and uses the session's tgt
                // plus the application tag.
                var response = HTTPConnector.RequestSSO(
                    new HTTPInvocationSignature(
                        Method.Post,
                        new Uri(_addresses.PublicAuthBase, "fork-tgt"),
                        new HTTPParameter("tgt", sessionParameters.Tgt),
                        new HTTPParameter("applicationTag", applicationTag)),
                        null);
                
                // The returned alt is packed with empty credentials and salt, so the resulting
                // token carries only the forked alt.
                var token = _tokenFactory.CreateAutoLogonToken(response["alt"], string.Empty, string.Empty);

                return token.PackedValue;
            });
        }

        public ISSOSessionParameters AttachRidToSession(ISSOSessionParameters sessionParameters, string rid)
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                using (var certKeeper = new X509CertificateKeeper(_clientCerts))
                {
                    // Uses RequestHTTP with a JSON content type instead of RequestSSO, so status
                    // codes must be checked here.
                    var response = HTTPConnector.RequestHTTP(
                        new HTTPInvocationSignature(
                            Method.Post,
                            new Uri(_addresses.PublicBase, "authenticate/attach-rid/"),
                            "application/json",
                            new HTTPParameter("rid", rid),
                            new HTTPParameter("tgt", sessionParameters.Tgt)),
                        certKeeper.CertCollection);
                    // An HTTP error status comes back as a response; it still fails the attach.
                    if ((int) response.ResponseCode >= 400)
                    {
                        throw new SSOUnexpectedErrorException();
                    }

                    // Builds new session parameters that keep tgt and userhash and replace the
                    // rid; the response body is not read.
                    return new SSOSessionParameters(sessionParameters.Tgt, sessionParameters.UserHash, rid);
                }
            });
        }

        /// <returns>Ostatni kod bledu</returns>
        public int GetLastErrorCode()
        {
            // Reports state held by _exRecorder, so it reflects only work that went through
            // ByPassExceptions.
            return _exRecorder.ErrorCode;
        }

        /// <returns>Ostatni blad</returns>
        public string GetLastErrorMessage()
        {
            return _exRecorder.ErrorMessage;
        }

        public string EncryptToken(string autoLogonToken)
        {
            // A 20-byte array encodes to 28 Base64 characters ending in one '=' padding character.
            var salt = Convert.ToBase64String(CryptoUtils.GenerateSalt(20));
            // Repacks a bare alt with empty credentials and the random salt.
            var token = _tokenFactory.CreateAutoLogonToken(autoLogonToken, "", salt);

            return token.PackedValue;
        }

        public void InitTrace(string configFile)
        {
            _exRecorder.ByPassExceptions(() =>
            {
                // Reading the file first makes a missing or unreadable path fail before logging is
                // reset.
                File.ReadAllText(configFile);
                LogManager.Reset();
                // The new logger replaces the static field, so all instances log through it from
                // now on.
                _clientLog = LogManager.GetLogger<SSOClient>();
            });
        }

        #region internal functions

        /// <summary>
        /// Guards the methods that need the addresses, executors and token factory built by
        /// InitClient.
        /// </summary>
        private void AssertInitialized()
        {
            if (!_isInitialized)
            {
                throw new InvalidOperationException(Resource.ClientNotInitialized);
            }
        }

        private void InitClient(string ssoAddres, string ssoApps, bool isProductionEnvironment = true)
        {
            // If a later step in InitClient fails, _isInitialized stays false, and methods that
            // call AssertInitialized then throw InvalidOperationException.
            _exRecorder = new ExceptionRecorder<SSOClientException, SSOUnexpectedErrorException>(_clientLog);
            _exRecorder.ByPassExceptions(
                () =>
                {
                    _addresses = new SSOAddresses(isProductionEnvironment, ssoAddres, ssoApps);
                    _clientLog.InfoFormat("Dalnerix SSO Client Init, v. {0}", Assembly.GetExecutingAssembly().GetName().Version);
                    _clientLog.InfoFormat("[RemoteAddress = {0}]", _addresses.Base);

                    // Both executors validate replies with SSOResponseValidator and differ only in
                    // their root address.
                    _restExector = new RestExecutor<SSOResponseValidator>(_addresses.PublicAuthBase);

                    _baseRestExector = new RestExecutor<SSOResponseValidator>(_addresses.Base);
                    _requestsFactory = new SSORequestsFactory();

                    // This check comes after the addresses and executors have been rebuilt.
                    if (_isInitialized)
                    {
                        throw new InvalidOperationException(Resource.ClientAlreadyInitialized);
                    }

                    // The token factory is created last, just before the client is marked ready.
                    _tokenFactory = new AutoLogonTokenFactory(_clientCerts);

                    _isInitialized = true;
                }
            );
        }
        #endregion
    }
}
