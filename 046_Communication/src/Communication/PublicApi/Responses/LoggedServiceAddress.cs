/*
 * One service endpoint split into protocol, host, port and URI parts, all kept as strings.
 */
namespace Communication.PublicApi.Responses
{
    public class LoggedServiceAddress
    {
        public string Proto { get; set; }
        public string Host { get; set; }
        public string Port { get; set; }
        public string Uri { get; set; }
    }
}
