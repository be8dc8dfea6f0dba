/*
 * Converts an AddNetworkLocationApiRequest and a schedule id into the backup-creation request. It
 * always turns compression on and copies the login and password only for the Credentials
 * authentication type.
 */
using CoreStructure.ApiContracts.ApiResponses;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class AddNetworkLocationBackupRequest
    {
        public FilesScopeApiModel Scope { get; set; }

        public bool Compression { get; set; }

        public bool Encryption { get; set; }

        public int ScheduleId { get; set; }

        public long? FilterId { get; set; }
        public FileFilterApiModel Filter { get; set; }
        public long? ParentId { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool UseCredentials { get; set; }

        public AddNetworkLocationBackupRequest() { }

        public AddNetworkLocationBackupRequest(AddNetworkLocationApiRequest apiRequst, long scheduleId)
        {
            ScheduleId = (int)scheduleId;
            Compression = true;
            Encryption = apiRequst.Encrypted;
            // Only Target is null-checked, so whenever Target is present its Parent must be set
            // too.
            ParentId = apiRequst.Target?.Parent.FileId;
            // Authentication must not be null. For any other type, UseCredentials stays false and
            // UserName and Password stay null.
            if (apiRequst.Authentication.Type == NetworkAuthenticationType.Credentials)
            {
                UseCredentials = true;
                UserName = apiRequst.Authentication.Login;
                Password = apiRequst.Authentication.Password;
            }

            Scope  = apiRequst.Scope;
        }
    }
}
