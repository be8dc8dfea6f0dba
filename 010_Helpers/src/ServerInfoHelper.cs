namespace Helpers
{
    /// <summary>
    /// Names a PostgreSQL server as its database tasks store it: address and port, as in "10.0.0.5:5432".
    /// </summary>
    public static class ServerInfoHelper
    {
        public static string GetPostgresServerName(string address, int port) => $"{address}:{port}";
    }
}
