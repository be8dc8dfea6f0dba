/*
 * Username and password body for a login request, with no other fields.
 */
namespace ApiErp.Requests
{
    public class LoginRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
