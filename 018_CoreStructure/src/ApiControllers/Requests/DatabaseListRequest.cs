/*
 * Request for listing databases on a server; Validate checks the server, then the credentials, and
 * each step throws on failure.
 */
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;

namespace ApiControllers.Requests
{
    public class DatabaseListRequest
    {
        public ServerInfo Server { get; set; }

        public AuthAPIModel Authentication { get; set; }

        public DbmsType Type { get; set; }

        public void Validate()
        {
            Server.Validate(nameof(Server));

            var validator = new EditAuthenticationValidator();
            // An explicit in argument must be a variable, so the property is copied to a local
            // first.
            var auth = Authentication;
            validator.ValidateOrFail(in auth);
        }
    }
}
