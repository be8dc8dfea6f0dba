/*
 * Carries an optional protocol, an address and NetworkAuthentication details, with no validation
 * of its own.
 */
namespace CoreStructure.ApiContracts.ApiRequests.FileBackup
{
    public class VerifyConnectionRequest
    {
        public ProtocolType? Protocol  { get; set; }
        public string Address { get; set; }

        public NetworkAuthentication Authentication { get;set; }
    }
}
