/*
 * Connection settings for a SQL server: the server name, the authentication type, and an optional
 * login and password.
 */
using System.ComponentModel.DataAnnotations;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
// ReSharper disable AutoPropertyCanBeMadeGetOnly.Global // use by serialization

namespace CoreStructure.MSSqlServerBackup
{
  public class ServerConnectionInfo
  {
    public string SelectedServer { get; set; }
    /// <summary>
    /// No constructor sets this value. It is filled only by assigning the property.
    /// </summary>
    public string SelectedServerWithoutDomain { get; set; }
    public AuthenticationType AuthenticationType { get; set; }
    public string Login { get; set; }
    public string Password { get; set; }

    public ServerConnectionInfo()
    {
    }

    public ServerConnectionInfo(string selectedServer, AuthenticationType authenticationType, string login,
      string password)
    {
      SelectedServer = selectedServer;
      AuthenticationType = authenticationType;
      Login = login;
      Password = password;
    }

    /// <summary>
    /// Leaves Login and Password null.
    /// </summary>
    public ServerConnectionInfo(string selectedServer, AuthenticationType authenticationType)
    {
      SelectedServer = selectedServer;
      AuthenticationType = authenticationType;
    }
  }
}
