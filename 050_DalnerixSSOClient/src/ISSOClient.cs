using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dalnerix.SSO.Client.Communication.Converters;
using Dalnerix.SSO.Client.Communication.Responses.SSO;
using Newtonsoft.Json;

namespace Dalnerix.SSO.Client
{
    /// <summary>
    /// SSO API
    /// </summary>
    [ComVisible(true)]
    [Guid(GUIDConstants.ISSOClientGuidStr)]
    public interface ISSOClient
    {
        /// <summary>
        /// Set SSO client logging configuration file
        /// </summary>
        /// <param name="configFile">Configuration file name</param>
        void InitTrace(string configFile);

        /// <summary>
        /// Sets current language for SSO client (can be changed in runtime)
        /// </summary>
        /// <param name="lang">New SSO client language</param>
        void SetLanguage(string lang);

        /// <summary>
        /// Adds application certificates to client (for limited COM interface)
        /// </summary>
        /// <param name="certFile">Certificate file in byte buffer</param>
        /// <param name="password">Certificate password pointer</param>
        void AddRawAppCertificate(byte[] certFile, Char[] password);

        /// <summary>
        /// Adds application certificates to client (for limited COM interface)
        /// </summary>
        /// <param name="certFilePtr">Pointer to memory with certificate file</param>
        /// <param name="certLength">Lengh of certificate file</param>
        /// <param name="passwordPtr">Pointer to memory with certificate file password</param>
        void AddRawAppCertificateMem(int certFilePtr, int certLength, int passwordPtr);

        /// <summary>
        /// Adds application signing certificate from file
        /// </summary>
        /// <param name="filePath">Certificate file path</param>
        /// <param name="password">Certificate password pointer</param>
        void AddAppCertificate(string filePath, Char[] password);

        /// <summary>
        /// Gets the public key used to encrypt the password on client and decrypt it by service.
        /// </summary>
        /// <returns>Public encryption key</returns>
        string InitAuthentication();

        /// <summary>
        /// Central login-password pair authentication. Returns an authentication report that contains TGT, User Hash and required user target url redirections.
        /// </summary>
        /// <param name="username">Central Login username</param>
        /// <param name="password">Password pointer</param>
        /// <param name="machineSid">SID of the machine domain</param>
        /// <returns>Authentication report that contains TGT, User Hash and required user target url redirections.</returns>
        IAuthResult Authenticate(string username, Char[] password, string machineSid);

        /// <summary>
        /// Central login-password pair authentication. Returns an authentication report that contains TGT, User Hash and required user target url redirections.
        /// </summary>
        /// <param name="username">Central Login username</param>
        /// <param name="password">Password pointer</param>
        /// <param name="machineSid">SID of the machine domain</param>
        /// <returns>Authentication report that contains TGT, User Hash and required user target url redirections.</returns>
        string AuthenticateJSON(string username, Char[] password, string machineSid);

        /// <summary>
        /// Central login-password pair authentication. Returns an authentication report that contains TGT, User Hash and required user target url redirections.
        /// </summary>
        /// <param name="username">Central Login username</param>
        /// <param name="passwordPtr">Pointer to the password memory buffer</param>
        /// <param name="machineSid">SID of the machine domain</param>
        /// <returns>Authentication report that contains TGT, User Hash and required user target url redirections.</returns>
        string AuthenticateJSONMem(string username, Int32 passwordPtr, string machineSid);

        /// <summary>
        /// Central login-password pair authentication with password public encryption. The vital difference over regular authentication is the auto login support - implementing it in device auto logon environment.
        /// </summary>
        /// <param name="initValue">Result of Init Authentication</param>
        /// <param name="username">Central Login username</param>
        /// <param name="password">Encrypted password by init authentication public key</param>
        /// <param name="machineSid">SID of the machine domain</param>
        /// <returns>Authentication report that contains TGT, User Hash and required user target url redirections.</returns>
        IAuthResult AuthenticateEx(string initValue, string username, Char[] password, string machineSid);

        /// <summary>
        /// Central login-password pair authentication with the local password encryption. The vital difference over regular authentication is the auto login support - implementing it in device auto logon environment.
        /// </summary>
        /// <param name="initValue">Result of Init Authentication</param>
        /// <param name="username">Central Login username</param>
        /// <param name="password">Password in plain form</param>
        /// <param name="machineSid">SID of the machine domain</param>
        /// <returns>Authentication report that contains TGT, User Hash and required user target url redirections.</returns>
        IAuthResult AuthenticateNoEncryption(string initValue, string username, Char[] password, string machineSid);

        /// <summary>
        /// Central login-password pair authentication with the local password encryption. The vital difference over regular authentication is the auto login support - implementing it in device auto logon environment.
        /// </summary>
        /// <param name="initValue">Result of Init Authentication</param>
        /// <param name="username">Central Login username</param>
        /// <param name="password">Password in plain form</param>
        /// <param name="machineSid">SID of the machine domain</param>
        /// <returns>Authentication report that contains TGT, User Hash and required user target url redirections.</returns>
        string AuthenticateExJSON(string initValue, string username, Char[] password, string machineSid);

        /// <summary>
        /// Device autologon-token authentication with the password public encryption. Used after a device power-up, or after SSO client session reset. 
        /// </summary>
        /// <param name="initValue">Result of Init Authentication</param>
        /// <param name="username">Central Login username</param>
        /// <param name="autoLogonToken">Device autologon-token</param>
        /// <param name="machineSid">SSO client runtime environment parameter. Used for authentication enhancement</param>
        /// <returns>Authentication report that contains TGT, User Hash and required user target url redirections.</returns>   
        string PreAuthenticateFromTokenEx(string initValue, string username, string autoLogonToken, string machineSid);

        /// <summary>
        /// Device autologon-token authentication with the local password encryption. Used after a device power-up, or after SSO client session reset.
        /// </summary>
        /// <param name="initValue">Result of Init Authentication</param>
        /// <param name="oldAutologonToken">Device old autologon-token</param>
        /// <param name="autologonToken">Device autologon-token</param>
        /// <param name="machineSid">SID of the machine domain</param>
        /// <returns>Authentication report that contains TGT, User Hash and required user target url redirections.</returns>
        IAuthResult AuthenticateFromTokenNoEncryption(string initValue, string oldAutologonToken, string autologonToken, string machineSid);

        /// <summary>
        /// Encrypts autologon token for a LoginAlt method of an alternative device.
        /// </summary>
        /// <param name="initValue">Result of Init Authentication</param>
        /// <param name="autoLogonToken">Autologon token.</param>
        /// <param name="machineSid">SID of the machine domain</param>
        /// <returns>Pre authentication report that contains RID challenge and encrypted autologon token.</returns>
        string PreAuthenticateFromTokenNoEncryption(string initValue, string autoLogonToken, string machineSid);

        /// <summary>
        /// Encrypts autologon token for a LoginAlt method of an alternative device.
        /// </summary>
        /// <param name="username">Central Login username.</param>
        /// <param name="autoLogonToken">Autologon token.</param>
        /// <param name="machineSid">SID of the machine domain</param>
        /// <returns>Pre authentication report that contains RID challenge and encrypted autologon token.</returns>
        string PreAuthenticateFromToken(string username, string autoLogonToken, string machineSid);

        /// <summary>
        /// Device autologon-token authentication with the local password encryption. Used after a device power-up, or after SSO client session reset.
        /// </summary>
        /// <param name="initValue">Result of Init Authentication</param>
        /// <param name="oldAutologonToken">Device old autologon-token</param>
        /// <param name="autoLoginToken">Device autologon-token</param>
        /// <param name="machineSid">SID of the machine domain</param>
        /// <returns>Authentication report that contains TGT, User Hash and required user target url redirections.</returns>
        string AuthenticateFromTokenExJSON(string initValue, string oldAutologonToken, string autoLoginToken, string machineSid);

        /// <summary>
        /// Device autologon-token authentication with the local password encryption. Used after a device power-up, or after SSO client session reset.
        /// </summary>
        /// <param name="initValue">Result of Init Authentication</param>
        /// <param name="oldAutoLogonToken">Device old autologon-token</param>
        /// <param name="autoLoginToken">Device autologon-token</param>
        /// <param name="machineSid">SID of the machine domain</param>
        /// <returns>Authentication report that contains TGT, User Hash and required user target url redirections.</returns>
        IAuthResult AuthenticateFromTokenEx(string initValue, string oldAutoLogonToken, string autoLoginToken, string machineSid);

        /// <summary>
        /// Device autologon-token authentication with the password public encryption. Used after a device power-up, or after SSO client session reset. 
        /// </summary>
        /// <param name="oldAutologonToken">Device old autologon-token</param>
        /// <param name="autoLoginToken">Device autologon-token</param>
        /// <param name="machineSid">SSO client  runtime environment parameter. Used for authentication session enhancement</param>
        /// <returns>Authentication report that contains TGT, User Hash and required user target url redirections.</returns>
        string AuthenticateFromTokenJSON(string oldAutologonToken, string autoLoginToken, string machineSid);

        /// <summary>
        /// Central autologon-token device authentication . Used after a device power-up, or after SSO client session reset.
        /// </summary>
        /// <param name="oldAutoLogonToken">Device old autologon-token</param>
        /// <param name="autoLoginToken">Device autologon-token</param>
        /// <param name="machineSid">SSO client  runtime environment parameter</param>
        /// <returns>Authentication report that contains TGT, User Hash and required user target url redirections.</returns>
        IAuthResult AuthenticateFromToken(string oldAutoLogonToken, string autoLoginToken, string machineSid);

        /// <summary>
        /// Local device password verification - optionally assisted by emergency autologon-token
        /// </summary>
        /// <param name="username">Central Login username</param>
        /// <param name="password">Password in plain form</param>
        /// <param name="autoLogonToken">Optional device autologon-token assisting the authentication of emergency situation</param>
        /// <returns>Whether password is correct or not.</returns>
        bool AuthenticateLocally(string username, Char[] password, string autoLogonToken);

        /// <summary>
        /// Kills system session for a given user.
        /// </summary>
        /// <param name="sessionParameters">SSO session parameters obtained by AuthenticateExJSON and AutologonTokenEx operations</param>
        void KillSession(ISSOSessionParameters sessionParameters);

        /// <summary>
        /// Kills system session for a given user.
        /// </summary>
        /// <param name="packedSessionParameters">Json representation of SSO session parameters obtained by<see cref="AuthenticateExJSON(string, string, char[], string)"/> and <see cref="PreAuthenticateFromTokenEx(string, string, string, string)"/> operations</param>
        void KillSessionJSON(string packedSessionParameters);

        /// <summary>
        /// Queries current version of SSO client
        /// </summary>
        /// <returns>SSO Client version</returns>
        string GetVersion();

        /// <summary>
        /// Obtains redirection url that reports a successful login. Based on this uri, the device may remote-log-on into User's representative device.  
        /// </summary>
        /// <param name="sessionParameters">SSO login session parameters obtained by AuthenticateAndGetTGT and AuthenticateFromTokenAndGetTGT operations.</param>
        /// <param name="redirectUrl">Default User redirection uri.</param>
        /// <returns>Login Url configured for SSO Client</returns>
        string GetRedirectionUrl(ISSOSessionParameters sessionParameters, string redirectUrl);

        /// <summary>
        /// Obtains redirection url that reports a successful login. Based on this uri, the device may remote-log-on into User's representative device.  
        /// </summary>
        /// <param name="packedSessionParameters">Json representation of SSO session parameters obtained by <see cref="AuthenticateExJSON(string, string, char[], string)"/> and <see cref="PreAuthenticateFromTokenEx(string, string, string, string)"/> operations.</param>
        /// <param name="redirectUrl">Default User redirection uri.</param>
        /// <returns>Json representaion of Login Url configured for SSO Client.</returns>
        string GetRedirectionUrlJSON(string packedSessionParameters, string redirectUrl);

        /// <summary>
        /// Obtains redirection url that reports a successful login. Based on this uri, the device may remote-log-on into User's representative device.  
        /// </summary>
        /// <param name="initValue">Result of Init Authentication</param>
        /// <param name="sessionParameters">SSO login session parameters obtained by AuthenticateAndGetTGT and AuthenticateFromTokenAndGetTGT operations</param>
        /// <param name="redirectUrl">Default User redirection uri</param>
        /// <returns>Login Url configured for SSO Client</returns>
        string GetRedirectionUrlEx(string initValue, ISSOSessionParameters sessionParameters, string redirectUrl);

        /// <summary>
        /// Creates fork token. Token can be used by the application to enter the centralized application.
        /// </summary>
        /// <param name="sessionParameters">SSO login session parameters obtained by AuthenticateAndGetTGT and AuthenticateFromTokenAndGetTGT operations</param>
        /// <param name="applicationTag">Application ID tag known by SSO mechanizm. Used for encryption and token forking</param>
        /// <returns>Fork token content</returns>
        string CreateForkToken(ISSOSessionParameters sessionParameters, string applicationTag);

        /// <summary>
        /// Attaches RID to existing SSO session
        /// </summary>
        /// <param name="sessionParameters">SSO login session parameters obtained by AuthenticateAndGetTGT and AuthenticateFromTokenAndGetTGT operations</param>
        /// <param name="rid">Device Identifier</param>
        /// <returns>Updated session parameters with RID</returns>
        ISSOSessionParameters AttachRidToSession(ISSOSessionParameters sessionParameters, string rid);

        /// <summary>
        /// Queries latest error code
        /// </summary>
        /// <returns>Latest error code</returns>
        int GetLastErrorCode();

        /// <summary>
        /// Queries latest error message
        /// </summary>
        /// <returns>Latest error message</returns>
        string GetLastErrorMessage();

        /// <summary>
        /// Get service addressing url
        /// </summary>
        /// <param name="serviceName">Name of the service. Available options: idc, rms, isap, odp</param>
        /// <returns>List of services information</returns>
        IList<AddresingService> GetAddressingService(string serviceName);

        /// <summary>
        /// Rest call to get addresses
        /// </summary>
        /// <param name="versionInfo">Version information sent with the request</param>
        /// <param name="addressingService">Address of the addressing service</param>
        /// <returns>List of services information</returns>
        AddresingServiceses GetAddresses(VersionInfo versionInfo, Uri addressingService);

        /// <summary>
        /// Encrypt AutoToken payload
        /// </summary>
        /// <param name="autoLogonToken">Autologon Token obtained during login session</param>
        /// <returns>Encrypted AutoLogonToken</returns>
        string EncryptToken(string autoLogonToken);
    }
}
