namespace Profiles
{
    /// <summary>
    /// Sign-in record: login, password and Sid are read-only, while the system login, email and
    /// auto-login flags are settable.
    /// </summary>
    public interface ISidCredentials
    {
        string Login { get; }
        string SystemLogin { get; set; }
        string Password { get; }
        string Email { get; set; }
        bool AutoLoginGui { get; set; }
        bool AutoLoginByService { get; set; }
        string Sid { get; }
    }
}
