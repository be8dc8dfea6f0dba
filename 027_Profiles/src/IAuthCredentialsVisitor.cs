/*
 * Double-dispatch callbacks: each credential's Accept calls the one method that matches its
 * concrete type.
 */
namespace Profiles.Interfaces
{
    public interface IAuthCredentialsVisitor
    {
        void VisitPlainAuthCredentials(IPlainAuthCredentials credentials);
        void VisitAutoAuthCredentials(IAutoAuthCredentials credentials);
        void VisitAuthCredentials(IAuthCredentials credentials);
    }
}
