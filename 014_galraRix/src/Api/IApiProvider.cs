/*
 * Declares a factory method returning IGalraRixSecured from an IApiCallback.
 */
namespace galraRix.Api
{
    public interface IApiProvider
    {
        IGalraRixSecured CreateApi(IApiCallback callback);
    }
}
