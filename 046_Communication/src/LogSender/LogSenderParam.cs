using System;

namespace LogSender
{
    /// <summary>
    /// Where logs go (the log collector's address) and the session cookie that goes with them.
    /// </summary>
    public class LogSenderParam
    {
        public string CookieKey { get; set; }
        public string SessionId { get; set; }
        public Uri LogCollectorAddress { get; set; }
    }
}
